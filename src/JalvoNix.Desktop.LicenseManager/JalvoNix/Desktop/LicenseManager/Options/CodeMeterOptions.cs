using JalvoNix.Desktop.LicenseManager.Helpers;

namespace JalvoNix.Desktop.LicenseManager.Options
{
    /// <summary>
    /// Settings are read once at construction from machine-level environment variables, each with a
    /// built-in default.
    /// </summary>
    public class CodeMeterOptions
    {
        public CodeMeterOptions()
        {
            CodeMeterActId = GetCodeMeterActId();
            LicenseCentralServerAddress = GetLicenseCentralServerAddress();
            FirmCode = GetFirmCode();
        }

        public string CodeMeterActId { get; }
        public uint FirmCode { get; }
        public string LicenseCentralServerAddress { get; }

        private string GetCodeMeterActId()
        {
            string actId = SystemHelper.GetEnvironmentVariable("CmActId");

            if (string.IsNullOrEmpty(actId))
                return "2002";

            return actId;
        }

        private uint GetFirmCode()
        {
            string firmCode = SystemHelper.GetEnvironmentVariable("FirmCode");

            // A missing or non-numeric value, such as "abc" or a negative number, falls back to
            // the default firm code.
            if (!string.IsNullOrEmpty(firmCode) && uint.TryParse(firmCode, out uint fCode))
                return fCode;

            return 6000402;
        }

        private string GetLicenseCentralServerAddress()
        {
            string serverUrl = SystemHelper.GetEnvironmentVariable("ServerUrl");

            if (!string.IsNullOrEmpty(serverUrl))
                return serverUrl;

            return "http://203.0.113.10/gateways2/";
        }
    }
}
