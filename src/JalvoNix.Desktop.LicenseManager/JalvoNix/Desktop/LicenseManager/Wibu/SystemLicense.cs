using System;
using JalvoNix.Desktop.LicenseManager.Helpers;
using LicenseManager;

namespace JalvoNix.Desktop.LicenseManager.Wibu
{
    /// <summary>
    /// One license in an installed container, as the main window lists it.
    /// </summary>
    internal class SystemLicense
    {
        #region Initialization

        public SystemLicense(CmLicense cmLicense, SystemContainer container)
        {
            // The license is required; the container is stored as given.
            CmLicense = cmLicense ?? throw new ArgumentNullException(nameof(cmLicense));
            Container = container;
        }

        #endregion

        #region Properties

        public uint FirmCode => CmLicense.FirmCode;

        public uint ProductCode => CmLicense.ProductCode;

        public string Name => CmLicense.Text;

        public uint Quantity => CmLicense.LicenseQuantity;

        public CmLicenseBorrowType BorrowType => CmLicense.LicenseBorrowType;

        /// <summary>
        /// Null when the license has no effective expiration time.
        /// </summary>
        public DateTime? Expires => CmLicense.EffectiveExpirationTime?.ToDateTime();

        /// <summary>
        /// For display only; handlers are given CmLicense.Ticket.
        /// </summary>
        public string Ticket => TicketHelper.Obfuscate(CmLicense.Ticket);

        internal CmLicense CmLicense { get; }

        internal SystemContainer Container { get; }

        #endregion
    }
}
