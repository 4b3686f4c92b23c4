/*
 * Brings every CodeMeter container found on the machine up to date through the gateway's
 * auto-update. Execute lists the containers and synchronizes each in turn. A failure in one is
 * logged, the loop moves on to the next, and the completion line is written regardless. Each
 * container goes through reading its context, downloading an update, applying it, rereading the
 * context and sending a confirmation.
 */
using static WibuLcGatewayApi.JsonMessage;

namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class SynchronizationHandler : HandlerBase<SynchronizationHandlerConfig>
    {
        #region Initialization

        public SynchronizationHandler(SynchronizationHandlerConfig config)
            : base(config)
        {

        }

        #endregion

        #region Methods

        public void Execute()
        {
            var log = Config.Log;
            log.Clear();
            // Listing happens outside any try, so an exception here is not caught and ends Execute
            // before any container is processed.
            var containerList = CodeMeterWrapper.GetCmContainerList();
            log.AppendLine($"{containerList.Length} container(s) found.");

            foreach (var container in containerList)
            {
                log.AppendLine($"Synchronizing container '{container}'.");
                try
                {
                    SynchronizeContainer(container);
                }
                catch (InvalidSingleOperationException e)
                {
                    log.AppendLine(e.Message);
                }
            }

            log.AppendLine("Synchronizing completed.");
        }

        private void SynchronizeContainer(string container)
        {
            var log = Config.Log;

            log.AppendLine("Getting container context.");
            var updateSuccessful = CodeMeterWrapper.GetRemoteContext(container, out var encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Downloading update.");
            var jsonReturnType = GatewayCall.DoAutoUpdate(Config.FirmCode, encryptedLicenseRequest, Config.CmActId, out var jsonUpdate);
            var error = GetError(jsonReturnType, jsonUpdate?.ReturnMessage);
            // An error whose internal code is 10095 is treated as the up-to-date case: it is
            // logged and the method returns without applying an update or confirming.
            if (!string.IsNullOrEmpty(error))
            {
                if (IsLicenseUpToDate(jsonUpdate?.ReturnMessage))
                {
                    log.AppendLine(Sentences.ContainerIsUpToDate);
                    return;
                }

                throw CreateException(error);
            }

            log.AppendLine("Updating container.");
            updateSuccessful = CodeMeterWrapper.SetRemoteUpdate(jsonUpdate.Result.content);
            Validate(updateSuccessful);

            log.AppendLine("Getting updated container context.");
            updateSuccessful = CodeMeterWrapper.GetRemoteContext(container, out encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Sending update confirmation.");
            jsonReturnType = GatewayCall.ConfirmLicenseUpdate(encryptedLicenseRequest, out var jsonConfirmation);
            error = GetError(jsonReturnType, jsonConfirmation?.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);
        }

        /// <summary>
        /// Null means no message was returned, so it never counts as the up-to-date case.
        /// </summary>
        public static bool IsLicenseUpToDate(JsonReturnMessage value)
        {
            if (value == null)
                return false;

            return value.InternalErrorCode == 10095u;
        }

        /// <summary>
        /// Same as the other handlers' Validate, but with the synchronization error text as
        /// default.
        /// </summary>
        private void Validate(bool value, string errorMessage = null)
        {
            if (!value)
            {
                var message = errorMessage ?? Sentences.ErrorDuringSynchronizingContainer;
                throw CreateException(message);
            }
        }
        #endregion
    }
}
