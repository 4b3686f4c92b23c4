/*
 * Deactivation settings on top of the shared gateway settings; every id in CheckedLicenseIds must
 * belong to the ticket's licenses in ContainerSerialNr, or the handler stops before any container
 * change.
 */
using System.Collections.Generic;

namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class DeactivationHandlerConfig : HandlerBaseConfig
    {
        #region Initialization

        public DeactivationHandlerConfig()
        {

        }

        #endregion

        #region Properties

        public HashSet<uint> CheckedLicenseIds { get; set; }

        public string Ticket { get; set; }

        public string ContainerSerialNr { get; set; }

        #endregion
    }
}
