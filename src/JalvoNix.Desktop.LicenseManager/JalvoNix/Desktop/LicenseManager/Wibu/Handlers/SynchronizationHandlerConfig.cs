/*
 * Synchronization needs only the shared settings, so this config adds nothing to
 * HandlerBaseConfig.
 */
namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class SynchronizationHandlerConfig : HandlerBaseConfig
    {
        #region Initialization

        public SynchronizationHandlerConfig()
        {

        }

        #endregion
    }
}
