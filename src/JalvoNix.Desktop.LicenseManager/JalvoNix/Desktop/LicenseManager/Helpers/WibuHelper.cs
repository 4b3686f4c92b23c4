using CodeMeter;
using JalvoNix.Desktop.LicenseManager.Wibu;
using LicenseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WibuLcGatewayApi;

namespace JalvoNix.Desktop.LicenseManager.Helpers
{
    internal static class WibuHelper
    {
        /// <summary>
        /// A single Api instance is created lazily on first use and shared by all callers.
        /// </summary>
        private static readonly Lazy<Api> WibuApi = new Lazy<Api>(() => new Api());

        public static Api Api => WibuApi.Value;

        public static IEnumerable<SystemContainer> GetSystemContainers()
        {
            Api cm = Api;

            // Wildcards on serial number and box type make the first access enumerate every
            // container.
            var cmacc = new CmAccess2()
            {
                Ctrl =
                    CmAccess.Option.EnableWildcardSerialNumber |
                    CmAccess.Option.EnableWildcardBoxType
            };

            HCMSysEntry hcmSysEntry = cm.CmAccess2(CmAccessOption.CmAccess_Default, cmacc);

            // Get list of CmContainers.

            CmBoxInfo[] cminfo = cm.CmGetBoxes(hcmSysEntry, CmGetBoxesOption.CmGetBoxes_Default);
            // The handle is released right after listing; each box is then reopened on its own.
            cm.CmRelease(hcmSysEntry);

            for (int i = 0; i < cminfo.Length; i++)
            {
                cmacc.SerialNumber = cminfo[i].SerialNumber;
                cmacc.BoxMask = cminfo[i].BoxMask;
                // Reuses the access struct, pointing it at one box and asking for its CmAct
                // license info.
                cmacc.Ctrl = CmAccess.Option.GetCmActLicense2;

                hcmSysEntry = cm.CmAccess2(CmAccessOption.CmAccess_Default, cmacc);
                CmActLicenseInfo2 cmactlic2 = (CmActLicenseInfo2)cm.CmGetInfo(hcmSysEntry, CmGetInfoOption.CM_GEI_EXTENDED);
                cm.CmRelease(hcmSysEntry);

                if (cmactlic2 != null)
                {
                    yield return new SystemContainer(cminfo[i], cmactlic2);
                }

                // A plain container entry is yielded for every box, in addition to the CmAct entry
                // when one exists.
                yield return new SystemContainer(cminfo[i]);
            }
        }

        public static IEnumerable<SystemLicense> GetSystemLicenses(SystemContainer container)
        {
            var wlm = new WibuLicenseManager(container.FirmCode, null);

            // Get list of licenses in the container.

            List<CmLicense> cmLicenseInfoList = wlm.ListAllLicenses(false, false, container.CmContainer).ToList();
            // Licenses are ordered by product code before being wrapped.
            cmLicenseInfoList.Sort((i1, i2) => i1.ProductCode.CompareTo(i2.ProductCode));

            foreach (var cmLic in cmLicenseInfoList)
            {
                yield return new SystemLicense(cmLic, container);
            }
        }

        public static string[] GetContainers(uint firmCode, string cmActId)
        {
            var wrapper = new CodeMeterWrapper(new JsonCmContainerType()
            {
                FirmCode = firmCode,
                CmActId = cmActId
            });

            return wrapper.GetCmContainerList();
        }

        public static TicketInformation GetTicketInformation(string ticket, string serverUrl)
        {
            var gatewayCall = new GatewayCall(Program.Services.Options.LicenseCentralServerAddress);

            // The returned error is built from the result code plus the server's message text when
            // present.
            string error = GetError(gatewayCall.GetTicketInformation(ticket, out JsonTicketInformation information),
                                    information.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw new InvalidOperationException(error);

            return TicketInformation.Create(information);
        }

        public static void ActivateLicense()
        {
        }

        /// <summary>
        /// Returns an empty string on Ok; otherwise the enum name, such as "ServerNotFound", then
        /// the server error text on a new line.
        /// </summary>
        public static string GetError(JsonReturnType returnType, JsonMessage.JsonReturnMessage jsonReturnMessage)
        {
            if (returnType == JsonReturnType.Ok)
                return string.Empty;

            string returnTypeName = Enum.GetName(typeof(JsonReturnType), returnType);

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(Sentences.ErrorX0ContactingServer, returnTypeName));

            string errorText = jsonReturnMessage?.ErrorText;

            if (!string.IsNullOrEmpty(errorText))
            {
                sb.AppendLine();
                sb.Append(errorText);
            }

            return sb.ToString();
        }

        public static bool IdEquals(string cmActId1, string cmActId2)
        {
            // Comparison ignores case, so "ab-1" and "AB-1" are the same id.
            return string.Equals(cmActId1, cmActId2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
