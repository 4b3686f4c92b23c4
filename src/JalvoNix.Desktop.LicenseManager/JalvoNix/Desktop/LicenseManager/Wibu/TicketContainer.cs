using System;
using System.Collections.Generic;
using System.Linq;
using JalvoNix.Desktop.LicenseManager.Helpers;
using WibuLcGatewayApi;

namespace JalvoNix.Desktop.LicenseManager.Wibu
{
    /// <summary>
    /// A container type that a ticket's licenses can be activated into; equal by type id.
    /// </summary>
    internal class TicketContainer
    {
        #region Initialization

        public TicketContainer(JsonCmContainerType jsonCmContainerType)
        {
            JsonCmContainerType = jsonCmContainerType ?? throw new ArgumentNullException(nameof(jsonCmContainerType));
        }

        #endregion

        #region Properties

        public JsonCmContainerType JsonCmContainerType { get; }

        public uint FirmCode => JsonCmContainerType.FirmCode;

        public string CmActId => JsonCmContainerType.CmActId;

        public string Name => JsonCmContainerType.Name;

        #endregion

        #region Methods

        /// <summary>
        /// The first installed container with this firm code and CmActId, or null when none is installed.
        /// </summary>
        public SystemContainer FindMatchingSystemContainer(IEnumerable<SystemContainer> systemContainers)
        {
            return systemContainers.FirstOrDefault(c => c.FirmCode == FirmCode && WibuHelper.IdEquals(c.CmActId, CmActId));
        }

        public override bool Equals(object obj) => obj is TicketContainer other && other.JsonCmContainerType.Id == JsonCmContainerType.Id;

        public override int GetHashCode() => JsonCmContainerType.Id.GetHashCode();

        #endregion
    }
}
