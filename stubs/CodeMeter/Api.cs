// Stand-in for the CodeMeter runtime API (the local licence runtime, a device that cannot be had here).
// Its containers and licences live in memory, read from the text file that CODEMETER_STANDIN_FILE names
// (no variable or no file: no containers). Updates and new containers change memory only. Line format:
//   container <mask>-<serial> [<firmcode> <cmactid>]              a container (with CmAct info when both are given)
//   license <firmcode> <productcode> <quantity> [<ticket>|- [<name>]]   a licence in the container above
//   remove <firmcode> <productcode>                               (update files only) removes a licence
// A remote context (request) is the container's own lines; an update file is license/remove lines for the
// container it is imported into; a licence information file is container lines. No network: remote servers,
// borrowing and transfers are refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CodeMeter
{
    public class HCMSysEntry
    {
        internal HCMSysEntry(StandInBox box, StandInLicense license, uint firmCode)
        {
            Box = box;
            License = license;
            FirmCode = firmCode;
        }

        internal StandInBox Box { get; }
        internal StandInLicense License { get; }
        internal uint FirmCode { get; }
    }

    public class Api
    {
        private CmStandInError _lastError;

        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            var boxes = StandInStore.Boxes;
            if (option == CmAccessOption.CmAccessAnyNet || (!string.IsNullOrEmpty(access.Servername) && access.Servername != "localhost"))
                return Fail(CmStandInError.NotSupported);
            if (access.SerialNumber == 0)
                return new HCMSysEntry(null, null, 0);
            var box = boxes.FirstOrDefault(b => b.Mask == access.BoxMask && b.Serial == access.SerialNumber);
            if (box == null)
                return Fail(CmStandInError.BoxNotFound);
            if (access.FirmCode == 0)
                return new HCMSysEntry(box, null, 0);
            if (access.ProductCode == 0)
                return box.HasFirmCode(access.FirmCode) ? new HCMSysEntry(box, null, access.FirmCode) : Fail(CmStandInError.BoxNotFound);
            var license = box.Licenses.FirstOrDefault(l => l.FirmCode == access.FirmCode && l.ProductCode == access.ProductCode);
            return license != null ? new HCMSysEntry(box, license, access.FirmCode) : Fail(CmStandInError.BoxNotFound);
        }

        public bool CmRelease(HCMSysEntry entry) => entry != null;

        public CmBoxInfo[] CmGetBoxes(HCMSysEntry entry, CmGetBoxesOption option)
        {
            return StandInStore.Boxes.Select(b => new CmBoxInfo { BoxMask = b.Mask, SerialNumber = b.Serial }).ToArray();
        }

        public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option)
        {
            switch (option)
            {
                case CmGetInfoOption.CM_GEI_EXTENDED:
                case CmGetInfoOption.CmGetInfoOptionBoxOrDongleInfo:
                    var box = entry?.Box;
                    return box?.CmActId == null ? null : new CmActLicenseInfo2 { CmActId = box.CmActId, FirmCode = box.FirmCode };
                case CmGetInfoOption.CmGetInfoOptionLtLicenseData:
                    return entry?.License?.ToEntry();
                case CmGetInfoOption.CmGetInfoOptionLtLicenseData2:
                    return null;
                case CmGetInfoOption.CmGetInfoOptionLtLicenseHistory:
                    return new CmLtHistory[0];
                case CmGetInfoOption.CmGetInfoOptionCustomData:
                    return entry?.License?.ToCustomData() ?? new CmEntryData[0];
                case CmGetInfoOption.CmGetInfoOptionNetClusterInfo:
                    return new CmNetInfoCluster[0];
                default:
                    return new CmNetInfoUserExt[0];
            }
        }

        /// <summary>No network here: no servers are found.</summary>
        public IEnumerable<string> CmGetServers(CmGetServersOption option) => new string[0];

        public CmStandInError CmGetLastErrorCode2() => _lastError;

        /// <summary>The box's licences of the firm code (0: of every firm code).</summary>
        public CmBoxEntry2[] CmGetBoxContents2(HCMSysEntry entry, CmGetBoxContentsOption option, uint firmCode, CmBoxInfo boxInfo)
        {
            var box = StandInStore.Boxes.FirstOrDefault(b => b.Mask == boxInfo.BoxMask && b.Serial == boxInfo.SerialNumber);
            if (box == null)
                return new CmBoxEntry2[0];
            return box.Licenses.Where(l => firmCode == 0 || l.FirmCode == firmCode).Select(l => l.ToEntry()).ToArray();
        }

        /// <summary>The context of a container: its own lines, limited to the handle's firm code if it has one.</summary>
        public bool CmLtCreateContext(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, object reserved, out byte[] context)
        {
            context = null;
            if (entry?.Box == null)
                return Failed(CmStandInError.InvalidHandle);
            context = Encoding.UTF8.GetBytes(entry.Box.Write(entry.FirmCode));
            return true;
        }

        public bool CmLtCreateReceipt(HCMSysEntry entry, CmLtFlags flags, CmLtRequest request, out byte[] receipt)
        {
            return CmLtCreateContext(entry, flags, request, null, out receipt);
        }

        /// <summary>Applies license/remove lines to the handle's container.</summary>
        public bool CmLtImportUpdate(HCMSysEntry entry, CmLtFlags flags, byte[] update)
        {
            if (entry?.Box == null)
                return Failed(CmStandInError.InvalidHandle);
            return StandInStore.Read(Encoding.UTF8.GetString(update ?? new byte[0]), entry.Box, false) || Failed(CmStandInError.BadData);
        }

        /// <summary>Transfers need a network licence server; there is none here.</summary>
        public bool CmLtDoTransfer(HCMSysEntry entry, CmLtFlags flags, CmLtTransfer transfer, byte[] request, out byte[] update)
        {
            update = null;
            return Failed(CmStandInError.NotSupported);
        }

        public bool CmLtConfirmTransfer(HCMSysEntry entry, CmLtFlags flags, byte[] receipt)
        {
            return Failed(CmStandInError.NotSupported);
        }

        /// <summary>Imports a licence information file: adds its containers.</summary>
        public bool CmExecuteRemoteUpdate(HCMSysEntry entry, CmExecuteRemoteUpdateOption option, byte[] data, object reserved, out CmFas[] result)
        {
            result = new CmFas[0];
            if (entry == null)
                return Failed(CmStandInError.InvalidHandle);
            return StandInStore.Read(Encoding.UTF8.GetString(data ?? new byte[0]), null, true) || Failed(CmStandInError.BadData);
        }

        private HCMSysEntry Fail(CmStandInError error)
        {
            _lastError = error;
            return null;
        }

        private bool Failed(CmStandInError error)
        {
            _lastError = error;
            return false;
        }
    }

    internal class StandInBox
    {
        public ushort Mask;
        public uint Serial;
        public uint FirmCode;
        public string CmActId;
        public List<StandInLicense> Licenses = new List<StandInLicense>();

        public bool HasFirmCode(uint firmCode) => (CmActId != null && FirmCode == firmCode) || Licenses.Any(l => l.FirmCode == firmCode);

        public string Write(uint firmCode)
        {
            var sb = new StringBuilder($"container {Mask}-{Serial}");
            if (CmActId != null)
                sb.Append($" {FirmCode} {CmActId}");
            sb.AppendLine();
            foreach (var l in Licenses.Where(l => firmCode == 0 || l.FirmCode == firmCode))
                sb.AppendLine($"license {l.FirmCode} {l.ProductCode} {l.Quantity} {l.Ticket ?? "-"} {l.Name}".TrimEnd());
            return sb.ToString();
        }
    }

    internal class StandInLicense
    {
        public uint FirmCode;
        public uint ProductCode;
        public uint Quantity;
        public string Ticket;
        public string Name;

        public CmBoxEntry2 ToEntry() => new CmBoxEntry2 { FirmCode = FirmCode, ProductCode = ProductCode, LicenseQuantity = Quantity };

        public CmEntryData[] ToCustomData()
        {
            var result = new List<CmEntryData>();
            if (!string.IsNullOrEmpty(Name))
                result.Add(new CmEntryData { Ctrl = (uint)GlobalEntryOption.CmEntryOptionCustomData, Data = Encoding.Unicode.GetBytes(Name), DataLen = (uint)Name.Length });
            if (Ticket != null)
                result.Add(new CmEntryData { Ctrl = (uint)GlobalEntryOption.CmEntryOptionLicenseFileIdentification, Data = Encoding.ASCII.GetBytes(Ticket), DataLen = (uint)Ticket.Length });
            return result.ToArray();
        }
    }

    /// <summary>The containers of this process, read again whenever CODEMETER_STANDIN_FILE names another file.</summary>
    internal static class StandInStore
    {
        public const string VariableName = "CODEMETER_STANDIN_FILE";
        private static readonly object Sync = new object();
        private static string _path;
        private static List<StandInBox> _boxes = new List<StandInBox>();

        public static List<StandInBox> Boxes
        {
            get
            {
                lock (Sync)
                {
                    var path = Environment.GetEnvironmentVariable(VariableName) ?? string.Empty;
                    if (path != _path)
                    {
                        _path = path;
                        _boxes = new List<StandInBox>();
                        if (path.Length > 0 && File.Exists(path) && !Read(File.ReadAllText(path), null, true))
                            throw new InvalidDataException($"{path}: not in the CodeMeter stand-in's line format.");
                    }
                    return _boxes;
                }
            }
        }

        /// <summary>Reads lines into the store; container lines only where allowed. False on a bad line (nothing changed).</summary>
        public static bool Read(string text, StandInBox box, bool containersAllowed)
        {
            var boxes = new List<StandInBox>();
            var changes = new List<Action>();
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                var f = line.Split(new[] { ' ', '\t' }, 6, StringSplitOptions.RemoveEmptyEntries);
                var serial = f.Length > 1 ? f[1].Split('-') : new string[0];
                if (f[0] == "container" && containersAllowed && (f.Length == 2 || f.Length == 4) && serial.Length == 2
                    && ushort.TryParse(serial[0], out var mask) && uint.TryParse(serial[1], out var nr) && nr != 0)
                {
                    box = new StandInBox { Mask = mask, Serial = nr };
                    if (f.Length == 4 && uint.TryParse(f[2], out var fc))
                    {
                        box.FirmCode = fc;
                        box.CmActId = f[3];
                    }
                    else if (f.Length == 4)
                        return false;
                    boxes.Add(box);
                }
                else if (f[0] == "license" && box != null && f.Length >= 4 && uint.TryParse(f[1], out var lfc)
                    && uint.TryParse(f[2], out var pc) && uint.TryParse(f[3], out var qty) && lfc != 0 && pc != 0)
                {
                    var target = box;
                    var license = new StandInLicense { FirmCode = lfc, ProductCode = pc, Quantity = qty,
                        Ticket = f.Length > 4 && f[4] != "-" ? f[4] : null, Name = f.Length > 5 ? f[5] : null };
                    changes.Add(() => { target.Licenses.RemoveAll(l => l.FirmCode == lfc && l.ProductCode == pc); target.Licenses.Add(license); });
                }
                else if (f[0] == "remove" && box != null && f.Length == 3 && uint.TryParse(f[1], out var rfc) && uint.TryParse(f[2], out var rpc))
                {
                    var target = box;
                    changes.Add(() => target.Licenses.RemoveAll(l => l.FirmCode == rfc && l.ProductCode == rpc));
                }
                else
                    return false;
            }
            if (boxes.Any(b => _boxes.Concat(boxes.Where(o => o != b)).Any(o => o.Mask == b.Mask && o.Serial == b.Serial)))
                return false;
            _boxes.AddRange(boxes);
            changes.ForEach(c => c());
            return true;
        }
    }
}
