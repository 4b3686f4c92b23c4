using System;
using System.Linq;
using LicenseManager;

namespace WibuLcGatewayApi
{
    /// <summary>
    /// Container access for the gateway flows of one container type, done by WibuLicenseManager. Calls
    /// return false on failure instead of throwing.
    /// </summary>
    public class CodeMeterWrapper
    {
        private readonly JsonCmContainerType _cmContainerType;
        private readonly WibuLicenseManager _licenseManager;
        // SetRemoteUpdate has no serial argument: the update goes to the container of the last context.
        private CmContainer _cmContainer;

        public CodeMeterWrapper(JsonCmContainerType cmContainerType)
        {
            _cmContainerType = cmContainerType;
            _licenseManager = new WibuLicenseManager(cmContainerType.FirmCode, null);
        }

        /// <summary>
        /// Serials ("mask-serial") of the local containers of this firm code and CmActId.
        /// </summary>
        public string[] GetCmContainerList()
        {
            return _licenseManager.GetCmContainers(_cmContainerType.CmActId, null).Select(c => c.ToString()).ToArray();
        }

        public bool GetRemoteContext(string serialNr, out string request)
        {
            request = null;
            try
            {
                _cmContainer = new CmContainer(serialNr);
                request = _licenseManager.GetRemoteContextBuffer(_cmContainer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool SetRemoteUpdate(string update)
        {
            try
            {
                _licenseManager.SetRemoteUpdateBuffer(update, _cmContainer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Registers a container from a license information file; its serial is the one listed now and not before.
        /// </summary>
        public bool RegisterCmActLicense(string lif, out string serialNr)
        {
            serialNr = null;
            try
            {
                var before = GetCmContainerList();
                _licenseManager.RegisterCmContainer(lif);
                serialNr = GetCmContainerList().Except(before).FirstOrDefault();
                return serialNr != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
