/*
 * Holds one license entry's identity, counts, users and borrow settings, and works out whether it
 * has expired from the earliest nonzero time it is given. The constructor fills the fixed identity
 * fields and starts with zero counts, no users and no expiry. SetLicenseStatus then supplies live
 * counts and user names, and SetExpirationTime and SetBorrowExpirationTime can be called in either
 * order to tighten the expiry. IsExpired compares the stored time with the current clock, and the
 * total and available counts read as zero while it holds.
 */
using CodeMeter;

namespace LicenseManager {
    /// <summary>
    /// License Information within CodeMeter License Central
    /// </summary>
    /// CmBase.cs     - Low-level interface
    /// CmAccess2.cs  - Software without license (=trial)
    /// CmDongle.cs   - Serial of license(s), expiration time and usage period
    /// CmActLicense2.cs - Activation of license via license update, license query or transfer file
    public class CmLicense {
        public string Server { get { return server; } }
        public CmContainer CmContainer { get { return cmContainer; } }
        public uint FirmCode { get { return firmCode; } }
        public uint ProductCode { get { return productCode; } }
        /// <summary>
        /// Only the reported value drops to zero while IsExpired is true; the stored count is left
        /// as set, so SetLicenseStatus still records the real number.
        /// </summary>
        public uint TotalLicenses { get { if (IsExpired) return 0; else return totalLicenses; } }
        public uint BorrowedLicenses { get { return borrowedLicenses; } }
        public uint AvailableLicenses { get { if (IsExpired) return 0; else return availableLicenses; } }
        /// <summary>
        /// Joins names with "|", so {"a","b"} gives "a|b" and an empty array gives "". A separator
        /// is added only once the text is non-empty, so {"", "b"} gives "b".
        /// </summary>
        public string Users {
            get {
                string userString = "";   
                foreach (string user in users) {
                    if ("" != userString) {
                        userString += "|";
                    }
                    userString += user;
                }
                return userString;
            }
        }
        public uint ProductItemReference { get { return productItemReference; } }
        /// <summary>
        /// Mask and Serial read through cmContainer, so the constructor must receive a non-null
        /// container for these to work.
        /// </summary>
        public ushort Mask { get { return cmContainer.Mask; } }
        public uint Serial { get { return cmContainer.Serial; } }
        public uint LicenseQuantity { get { return licenseQuantity; } }
        public CmLicenseBorrowType LicenseBorrowType { get { return licenseBorrowType; } }
        public CmTimeExtended EffectiveExpirationTime { get { return effectiveExpirationTime; } }
        public uint MaxBorrowSeconds { get { return maxBorrowSeconds; } }
        public string Text { get { return text; } }
        public string Ticket { get; }

        public CmLicense(string server, CmContainer cmContainer,
            uint firmCode, uint productCode, uint productItemReference, uint licenseQuantity,
            CmLicenseBorrowType licenseBorrowType, uint maxBorrowSeconds,
            string text, uint borrowedLicenses, string ticket) {
            this.server = server;
            this.firmCode = firmCode;
            this.productItemReference = productItemReference;
            this.licenseQuantity = licenseQuantity;
            this.licenseBorrowType = licenseBorrowType;
            this.productCode = productCode;
            this.maxBorrowSeconds = maxBorrowSeconds;
            this.cmContainer = cmContainer;
            this.text = text;
            this.Ticket = ticket;
            // A null expiry means no limit is known yet, so IsExpired reports false until a
            // nonzero time is set.
            this.effectiveExpirationTime = null;
            this.totalLicenses = 0;
            this.availableLicenses = 0;
            this.borrowedLicenses = borrowedLicenses;
            // An empty array lets Users return "" before SetLicenseStatus is ever called.
            this.users = new string[0];
        }

        /// <summary>
        /// Replaces the counts and users as a whole; borrowedLicenses and the expiry are left
        /// unchanged.
        /// </summary>
        public void SetLicenseStatus(uint totalLicenses, uint availableLicenses, string[] users) {
            this.totalLicenses = totalLicenses;
            this.availableLicenses = availableLicenses;
            this.users = users;
        }

        public void SetExpirationTime(CmTime expirationTime) {
            SetEffectiveTime(expirationTime);
        }

        public void SetUsagePeriod() {
            throw new System.Exception("TODO: Read Usage Period.");
        }

        public void SetBorrowExpirationTime(CmTime borrowExpirationTime) {
            SetEffectiveTime(borrowExpirationTime);
        }

        /// <summary>
        /// Keeps the earliest nonzero time. A null or zero cmTime is ignored, and a new time
        /// replaces the stored one only when none is stored, the stored one is zero, or the new one
        /// is earlier. For example, an expiration of 5000 followed by a borrow expiration of 3000
        /// stores 3000, and a later 4000 leaves 3000 in place.
        /// </summary>
        private void SetEffectiveTime(CmTime cmTime) {
            if (cmTime != null && 0 != cmTime.SecondsSince01_01_2000) {
                if (null == effectiveExpirationTime) {
                    // The time is wrapped in CmTimeExtended so that IsExpired can use its
                    // CompareTo.
                    effectiveExpirationTime = new CmTimeExtended(cmTime);
                }
                else if (0 == effectiveExpirationTime.SecondsSince01_01_2000) {
                    effectiveExpirationTime = new CmTimeExtended(cmTime);
                }
                else if (effectiveExpirationTime.SecondsSince01_01_2000 > cmTime.SecondsSince01_01_2000) {
                    effectiveExpirationTime = new CmTimeExtended(cmTime);
                }
            }
        }

        public bool IsExpired {
            get {
                if (null == effectiveExpirationTime) {
                    return false;
                }
                else if (effectiveExpirationTime.CompareTo(new CmTimeExtended(System.DateTime.Now)) <= 0) {
                    return true;
                }
                return false;
            }
        }

        private string server;
        private uint firmCode;     // assigned by WIBU Systems
        private uint productCode;  // assigned by License Central
        private uint totalLicenses;
        private uint borrowedLicenses;
        private uint availableLicenses;
        private string[] users;
        private uint productItemReference;
        private uint licenseQuantity;
        private CmLicenseBorrowType licenseBorrowType;
        private CmTimeExtended effectiveExpirationTime;
        private uint maxBorrowSeconds;
        private CmContainer cmContainer;
        private string text;
    }
}
