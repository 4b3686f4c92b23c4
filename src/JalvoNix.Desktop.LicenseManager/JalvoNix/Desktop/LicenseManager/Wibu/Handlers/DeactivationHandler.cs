/*
 * Deactivates selected licenses of a ticket in one CodeMeter container through the license
 * gateway. Before touching the container, it fetches the ticket information and checks that the
 * ticket has deactivatable licenses in this container. It also checks that every checked id is
 * among them, then joins the ids into a semicolon list. The container steps mirror activation:
 * read the context, request deactivation, apply the update, reread the context and send it as
 * confirmation. Failures become InvalidSingleOperationException, which Execute catches and writes
 * to the cleared log.
 */
using System.Collections.Generic;
using System.Linq;
using JalvoNix.Desktop.LicenseManager.Helpers;

namespace JalvoNix.Desktop.LicenseManager.Wibu.Handlers
{
    internal class DeactivationHandler : HandlerBase<DeactivationHandlerConfig>
    {
        #region Variables
        /// <summary>
        /// Holds the config's set instance itself, assigned in the constructor without building a
        /// new set.
        /// </summary>
        private readonly HashSet<uint> _checkedLicenseIds;
        private readonly string _containerSerialNr;
        private readonly string _ticket;

        #endregion

        #region Initialization

        public DeactivationHandler(DeactivationHandlerConfig config)
            : base(config)
        {
            _checkedLicenseIds = config.CheckedLicenseIds;
            _containerSerialNr = config.ContainerSerialNr;
            _ticket = config.Ticket;
        }

        #endregion

        #region Methods

        public void Execute()
        {
            var log = Config.Log;
            log.Clear();
            log.AppendLine("Deactivating license.");

            try
            {
                DeactivateLicenses();
                log.AppendLine("Deactivating license completed.");
            }
            catch (InvalidSingleOperationException e)
            {
                log.AppendLine(e.Message);
            }
        }

        private void DeactivateLicenses()
        {
            var log = Config.Log;
            log.AppendLine("Getting ticket information");
            // Ticket checks run first, so an invalid selection fails before the container is read
            // or changed.
            var ticketInformation = GetTicketInformation();

            var ticketLicenseIds = GetTicketLicenseIds(ticketInformation);

            log.AppendLine("Getting container context.");
            var updateSuccessful = CodeMeterWrapper.GetRemoteContext(_containerSerialNr, out var encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Downloading activation.");
            var jsonReturnType = GatewayCall.DoDeactivation(_ticket, Config.FirmCode, encryptedLicenseRequest, ticketLicenseIds,
                Config.CmActId, _containerSerialNr, out var jsonUpdate);
            var error = GetError(jsonReturnType, jsonUpdate?.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);

            log.AppendLine("Updating container.");
            updateSuccessful = CodeMeterWrapper.SetRemoteUpdate(jsonUpdate.Result.content);
            Validate(updateSuccessful);

            log.AppendLine("Getting updated container context.");
            updateSuccessful = CodeMeterWrapper.GetRemoteContext(_containerSerialNr, out encryptedLicenseRequest);
            Validate(updateSuccessful);

            log.AppendLine("Sending update confirmation.");
            jsonReturnType = GatewayCall.ConfirmLicenseUpdate(encryptedLicenseRequest, out var jsonConfirmation);
            error = GetError(jsonReturnType, jsonConfirmation?.ReturnMessage);
            if (!string.IsNullOrEmpty(error))
                throw CreateException(error);
        }

        private void Validate(bool value, string errorMessage = null)
        {
            if (!value)
            {
                var message = errorMessage ?? Sentences.ErrorDuringDeactivatingLicense;
                throw CreateException(message);
            }
        }

        private TicketInformation GetTicketInformation()
        {
            try
            {
                return WibuHelper.GetTicketInformation(_ticket, Config.ServerUrl);
            }
            catch (System.InvalidOperationException e)
            {
                // Rewraps into the handler's exception type so Execute catches and logs it. Any
                // InvalidOperationException, including this derived type, is wrapped with the
                // original kept as inner exception.
                throw CreateException(e.Message, e);
            }
        }

        private string GetTicketLicenseIds(TicketInformation ticketInformation)
        {
            var ticketLicensesToDeactivate = ticketInformation.TicketLicenses.Where(lic => lic.JsonLicense.ActionDeactivate).ToList();
            if (!ticketLicensesToDeactivate.Any())
                throw CreateException($"No licenses to deactivate for ticket '{TicketHelper.Obfuscate(_ticket)}'.");
            
            // Compares the configured serial number with the license's container number converted
            // to text, using ordinal, case-sensitive string equality.
            var ticketLicensesInContainer = ticketLicensesToDeactivate.Where(lic => _containerSerialNr.Equals(lic.JsonLicense.CmContainer.ToString())).ToList();
            if(!ticketLicensesInContainer.Any())
                throw CreateException($"No licenses to deactivate in container '{_containerSerialNr}'.");

            var licensenIdsInContainer = ticketLicensesInContainer.Select(lic => lic.LicenseId).ToHashSet();
            // Every checked id must be in this container; an empty checked set passes this test
            // and yields an empty id list.
            if (!licensenIdsInContainer.IsSupersetOf(_checkedLicenseIds))
                throw CreateException($"Some licenses were not activated in container '{_containerSerialNr}' and therefore they cannot be deactivated.");

            // Example: checked ids {3, 7} build "3;7;", trimmed to "3;7"; the order follows the
            // set's enumeration.
            var ticketLicenseIds = _checkedLicenseIds.Aggregate(string.Empty, (s, id) => s + id + ";").TrimEnd(';');

            return ticketLicenseIds;
        }
        #endregion
    }
}
