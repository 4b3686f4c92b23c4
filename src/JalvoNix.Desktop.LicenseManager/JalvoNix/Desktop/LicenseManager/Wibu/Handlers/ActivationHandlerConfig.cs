/*
 * Activation settings added to the shared gateway settings; ActivationHandler copies them once in
 * its constructor, so later changes to this object have no effect on it.
 */
namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class ActivationHandlerConfig : HandlerBaseConfig
    {
        #region Initialization

        public ActivationHandlerConfig()
        {

        }

        #endregion

        #region Properties

        public bool CreateContainerAutomatically { get; set; }
        
        public string Ticket { get; set; }

        public string TicketLicenseIds { get; set; }

        public string ContainerSerialNr { get; set; }

        #endregion
    }
}
