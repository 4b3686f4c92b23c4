// Stand-in for the CodeMeter runtime API: the option enums and data classes its callers use.
using System;

namespace CodeMeter
{
    public enum CmAccessOption { CmAccess_Default, CmAccessLocal, CmAccessShared, CmAccessAnyNet }

    public enum CmGetBoxesOption { CmGetBoxes_Default, CmGetBoxesOptionVisible }

    public enum CmGetInfoOption
    {
        CM_GEI_EXTENDED, CmGetInfoOptionBoxOrDongleInfo, CmGetInfoOptionLtLicenseData, CmGetInfoOptionLtLicenseData2,
        CmGetInfoOptionLtLicenseHistory, CmGetInfoOptionCustomData, CmGetInfoOptionNetClusterInfo, CmGetInfoOptionBorrowingUserInfo
    }

    [Flags]
    public enum CmGetServersOption { CmGetServersOptionIpV4 = 1, CmGetServersOptionIpV6 = 2 }

    public enum CmGetBoxContentsOption { CmBoxContentsTransferLicenses }

    public enum CmLtFlags { CmLtCommandCreateBorrowRequest, CmLtCommandCreateReturnRequest, CmLtCommandCreateRemoteUpdateRequest }

    public enum CmExecuteRemoteUpdateOption { CmExecuteRemoteUpdateOptionImportLicense }

    public enum GlobalEntryOption { None, CmEntryOptionCustomData, CmEntryOptionLicenseFileIdentification }

    /// <summary>Error of the last failed call; see Api.CmGetLastErrorCode2.</summary>
    public enum CmStandInError { None, InvalidHandle, BoxNotFound, BadData, NotSupported }

    public static class CmConvert
    {
        /// <summary>The low 16 bits of an entry's Ctrl hold its kind.</summary>
        public static GlobalEntryOption ToGlobalEntryOption(uint ctrl) => (GlobalEntryOption)(ctrl & 0xFFFF);
    }

    public class CmAccess
    {
        [Flags]
        public enum Option
        {
            None = 0, EnableWildcardSerialNumber = 1, EnableWildcardBoxType = 2, GetCmActLicense2 = 4,
            CmAccessSubSystem = 8, CmAccessNoLegacy = 16, CmAccessWithListExt = 32
        }
    }

    public class CmAccess2
    {
        public CmAccess.Option Ctrl { get; set; }
        public uint SerialNumber { get; set; }
        public ushort BoxMask { get; set; }
        public string Servername { get; set; }
        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
        public uint ProductItemReference { get; set; }
    }

    public class CmBoxInfo
    {
        public ushort BoxMask { get; set; }
        public uint SerialNumber { get; set; }
    }

    public class CmActLicenseInfo2
    {
        public string CmActId { get; set; }
        public uint TelephoneId { get; set; }
        public uint FirmCode { get; set; }
    }

    public class CmBoxEntry2
    {
        public enum Status { CmBoxEntryTransferValid, CmBoxEntryTransferInvalid }

        public uint FirmCode { get; set; }
        public uint ProductCode { get; set; }
        public uint ProductItemRef { get; set; }
        public uint ModuleRef { get; set; }
        public uint LicenseQuantity { get; set; }
        public ushort TransferBoxMask { get; set; }
        public uint TransferSerialNumber { get; set; }
        public byte[] TransferId { get; set; } = new byte[0];
        public Status TransferStatus { get; set; }
        public CmTime TransferBorrowExpirationTime { get; set; } = new CmTime();
        public CmTime ExpirationTime { get; set; } = new CmTime();
    }

    public class CmLtHistory
    {
        public enum HistoryStatus { CmLtHistoryNormallyFinished, CmLtHistoryOpen }

        public byte[] TransferId { get; set; }
        public HistoryStatus Status { get; set; }
    }

    public class CmLtRequest
    {
        public uint FirmCode { get; set; }
    }

    public class CmLtTransfer
    {
        public enum Option { None, CmLtTransferFlagsCommit }

        public CmTime BorrowExpirationTime { get; set; }
        public Option Ctrl { get; set; }
    }

    public class CmLtTransferOptions
    {
        public enum eTransferType { CmLtTransferOptionsValueNone, CmLtTransferOptionsValueBorrow }

        public eTransferType TransferType { get; set; }
        public uint TransferDepth { get; set; }
        public uint MaxBorrowPeriod { get; set; }
    }

    public class CmFas
    {
    }

    public class CmEntryData
    {
        public uint Ctrl { get; set; }
        public byte[] Data { get; set; }
        /// <summary>Length in characters.</summary>
        public uint DataLen { get; set; }
    }

    public class CmNetInfoCluster
    {
        public uint ProductItemRef { get; set; }
        public uint Serial { get; set; }
        public ushort Mask { get; set; }
        public uint FirmCode { get; set; }
        public uint TotalLicenses { get; set; }
        public uint FreeLicenses { get; set; }
    }

    public class CmNetInfoUserExt
    {
        public class CmCredential
        {
            public string Username { get; set; }
        }

        public uint ProductItemRef { get; set; }
        public uint Serial { get; set; }
        public ushort Mask { get; set; }
        public uint FirmCode { get; set; }
        public CmCredential Credential { get; set; } = new CmCredential();
        public string ClientAddress { get; set; }
    }
}
