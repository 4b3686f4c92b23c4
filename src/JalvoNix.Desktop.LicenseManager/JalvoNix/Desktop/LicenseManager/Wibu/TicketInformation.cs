using System.Collections.Generic;
using System.Linq;
using WibuLcGatewayApi;

namespace JalvoNix.Desktop.LicenseManager.Wibu
{
    /// <summary>
    /// A ticket's licenses as the gateway reports them, each with the container types it accepts.
    /// </summary>
    internal class TicketInformation
    {
        #region Properties

        public IEnumerable<TicketLicense> TicketLicenses { get; private set; }

        #endregion

        #region Factory Methods

        /// <summary>
        /// One TicketContainer is made per container type and shared by all licenses naming it.
        /// </summary>
        public static TicketInformation Create(JsonTicketInformation jsonTicketInformation)
        {
            var ticketContainers = (jsonTicketInformation.cmContainerTypes ?? new JsonCmContainerType[0])
                .Select(t => new TicketContainer(t))
                .ToList();
            return new TicketInformation
            {
                TicketLicenses = (jsonTicketInformation.ticket?.licenses ?? new JsonLicense[0])
                    .Select(lic => TicketLicense.Create(lic, ticketContainers))
                    .ToList()
                    .AsReadOnly()
            };
        }

        #endregion
    }
}
