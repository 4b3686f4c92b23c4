namespace LicenseManager {
    ///
    /// Summary source: https://www.wibu.com/support/developer-zone/sample-code.html Chapter 5.
    /// 
    /// FirmCode: media marketing, Customer segment; defined by Wibu.
    /// ProductCode: assignment of the license to a product; defined by CodeMeter License Central.
    /// ProductItemRef: activation of dedicated feature => product item; defined by CodeMeter License Central.
    /// 
    /// ContainerProductItemRef = (ProductCode + ProductItemRef) – allows to use different products in different product items.
    ///

    /// <summary>
    /// Container information within CodeMeter License Central
    /// </summary>
    public class CmContainer {

        /// <summary>Constructor</summary>
        /// <param name="serialString">Serial string in format i.e. "65535-2147483647".</param>
        public CmContainer(string serialString) {
            // Expects exactly one dash. "65535-2147483647" gives mask 65535 and serial 2147483647;
            // "1-2-3" or a string without a dash falls to the else branch.
            string[] serialInfo = serialString.Split('-');
            if (2 == serialInfo.Length) {
                try {
                    // ushort.Parse throws on values above 65535 or non-digits, and uint.Parse does
                    // the same above 4294967295; both land in the catch, so "70000-5" becomes 0-0.
                    mask = ushort.Parse(serialInfo[0]);
                    serial = uint.Parse(serialInfo[1]);
                }
                catch (System.Exception) { 
                    // A parse failure in the second part resets mask too, so a half-parsed
                    // container is never kept. 0-0 stands for an unreadable serial.
                    mask = 0;
                    serial = 0;
                }
            }
            else { 
                mask = 0;
                serial = 0;
            }
        }

        /// <summary>Constructor</summary>
        /// <param name="mask">Variable first part of license serial string</param>
        /// <param name="serial">Fix second part of license serial string</param>
        public CmContainer(ushort mask, uint serial) {
            this.mask = mask;
            this.serial = serial;
        }

        public uint Serial { get { return serial; } }
        public ushort Mask { get { return mask; } }

        /// <summary>
        /// License serial
        /// </summary>
        public override string ToString() {
            // Inverse of the string constructor: ToString of a parsed container round-trips to the
            // same two numbers.
            return string.Format("{0}-{1}", mask, serial);
        }

        private ushort mask;    // 0 - 65535
        private uint serial;    // 0 – 4.294.967.295 
    }
}
