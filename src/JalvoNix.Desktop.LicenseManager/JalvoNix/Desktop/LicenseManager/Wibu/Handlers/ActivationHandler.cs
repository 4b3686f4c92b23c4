/*
 * Activates ticket licenses into a CodeMeter container through the license gateway, writing
 * progress to the configured log. ActivateLicenses first gets a serial number, registering a new
 * container when configured to. It then reads the container context, requests the activation,
 * applies the returned update, reads the context again and sends it as confirmation. Each failing
 * step throws an InvalidSingleOperationException through CreateException, which Execute catches
 * and logs as the last line. Other exception types propagate to the caller.
 */
namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class ActivationHandler : HandlerBase<ActivationHandlerConfig>
    {
        #region Variables
        private readonly string _ticket;
        private readonly string _licenseIds;
        private readonly bool _createContainerAutomatically;
        private readonly string _containerSerialNr;

        #endregion

        #region Initialization

        public ActivationHandler(ActivationHandlerConfig config)
            : base(config)
        {
            _ticket = config.Ticket;
            _licenseIds = config.TicketLicenseIds;
            _containerSerialNr = config.ContainerSerialNr;
            _createContainerAutomatically = config.CreateContainerAutomatically;
        }

        #endregion

        #region Methods

        public void Execute()
        {
            var log = Config.Log;
            log.Clear();
            log.AppendLine("Activating licenses.");

            try
            {
                ActivateLicenses();
                log.AppendLine("Activating licenses completed.");
            }
            catch (InvalidSingleOperationException e)
            {
                log.AppendLine(e.Message);
            }
        }

        private void ActivateLicenses()
        {
            var log = Config.Log;

            // When CreateContainerAutomatically is set, ContainerSerialNr from the config is
            // ignored and the serial number comes from the newly registered container.
            var serialNr = _createContainerAutomatically ? CreateContainer() : _containerSerialNr;            
            
            log.AppendLine("Getting container context.");
            var updateSuccessful = CodeMeterWrapper.GetRemoteContext(serialNr, out var encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Downloading activation.");
            var jsonReturnType = GatewayCall.DoActivation(_ticket, Config.FirmCode, encryptedLicenseRequest, _licenseIds,
                Config.CmActId, out var jsonUpdate);
            var error = GetError(jsonReturnType, jsonUpdate?.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);

            log.AppendLine("Updating container.");
            updateSuccessful = CodeMeterWrapper.SetRemoteUpdate(jsonUpdate.Result.content);
            Validate(updateSuccessful);

            log.AppendLine("Getting updated container context.");
            // The confirmation sends this second context, read after the update was applied,
            // rather than the one used for the activation request.
            updateSuccessful = CodeMeterWrapper.GetRemoteContext(serialNr, out encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Sending update confirmation.");
            jsonReturnType = GatewayCall.ConfirmLicenseUpdate(encryptedLicenseRequest, out var jsonConfirmation);
            error = GetError(jsonReturnType, jsonConfirmation?.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);
        }

        private string CreateContainer()
        {
            var jsonReturnType = GatewayCall.GetLicenseInformationFile(Config.FirmCode, Config.CmActId, out var jsonUpdate);
            var error = GetError(jsonReturnType, jsonUpdate.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);

            var updateSuccessful = CodeMeterWrapper.RegisterCmActLicense(jsonUpdate.Result.content, out var serialNr);
            Validate(updateSuccessful);

            return serialNr;
        }

        /// <summary>
        /// Turns a false result from a CodeMeter call into the handler's exception, using the
        /// generic activation error text unless a message is given.
        /// </summary>
        private void Validate(bool value, string errorMessage = null)
        {
            if (!value)
            {
                var message = errorMessage ?? Sentences.ErrorDuringActivatingLicense;
                throw CreateException(message);
            }
        }
        #endregion
    }
}
