/*
 * Pairs a gateway license with the ticket containers whose container type the license accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WibuLcGatewayApi;

namespace JalvoNix.Desktop.LicenseManager.Wibu
{
    internal class TicketLicense
    {
        #region Initialization

        private TicketLicense(JsonLicense jsonLicense)
        {
            JsonLicense = jsonLicense ?? throw new ArgumentNullException(nameof(jsonLicense));
        }

        #endregion

        #region Properties

        public JsonLicense JsonLicense { get; }

        public string Name => JsonLicense.Name;

        public uint LicenseId => JsonLicense.Id;

        public IList<TicketContainer> TicketContainers { get; private set; }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Keeps containers whose type id equals any of the license's container type ids. For type
        /// ids [1, 4] and containers of types 1, 2 and 4, the first and third remain. The list is
        /// filled eagerly and exposed read-only. A null license fails in the constructor before any
        /// filtering.
        /// </summary>
        public static TicketLicense Create(JsonLicense jsonLicense, IEnumerable<TicketContainer> ticketContainers)
        {
            return new TicketLicense(jsonLicense)
            {
                TicketContainers = ticketContainers
                    .Where(c => jsonLicense.CmContainerTypeIds.Any(id => c.JsonCmContainerType.Id.Equals(id)))
                    .ToList()
                    .AsReadOnly()
            };
        }

        #endregion
    }
}
