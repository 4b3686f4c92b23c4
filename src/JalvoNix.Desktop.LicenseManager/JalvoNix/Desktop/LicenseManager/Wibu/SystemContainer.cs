using CodeMeter;

namespace JalvoNix.Desktop.LicenseManager.Wibu
{
    /// <summary>
    /// A container installed on this PC, either as a plain box or with its CmAct license info.
    /// </summary>
    internal class SystemContainer
    {
        #region Initialization

        public SystemContainer(CmBoxInfo boxInfo)
        {
            CmContainer = new global::LicenseManager.CmContainer(boxInfo.BoxMask, boxInfo.SerialNumber);
            Name = "CmContainer";
        }

        /// <summary>
        /// The CmAct entry of a box carries the firm code and CmActId that ticket containers are matched by.
        /// </summary>
        public SystemContainer(CmBoxInfo boxInfo, CmActLicenseInfo2 cmActLicenseInfo)
            : this(boxInfo)
        {
            FirmCode = cmActLicenseInfo.FirmCode;
            CmActId = cmActLicenseInfo.CmActId;
            Name = $"CmActLicense {CmActId} ({FirmCode})";
        }

        #endregion

        #region Properties

        public global::LicenseManager.CmContainer CmContainer { get; }

        /// <summary>
        /// Zero for the plain entry: its licenses are listed for every firm code.
        /// </summary>
        public uint FirmCode { get; }

        public string CmActId { get; }

        /// <summary>
        /// The serial as "mask-serial", e.g. "3-1234567".
        /// </summary>
        public string Id => CmContainer.ToString();

        public string Name { get; }

        #endregion

        public override string ToString() => Id;
    }
}
