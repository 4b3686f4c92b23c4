using CodeMeter;

namespace LicenseManager {
    /// <summary>
    /// CmTime class with time in UTC and implementing CompareTo
    /// </summary>
    public class CmTimeExtended : CmTime {
        /// <summary>Constructor</summary>
        public CmTimeExtended() {
            SetTime(0); // CmTime is in UTC
        }

        /// <summary>Constructor</summary>
        /// <param name="time">Time</param>
        public CmTimeExtended(uint time) : base(time) {
            SetTime(time);  // CmTime is in UTC
        }

        /// <summary>Constructor</summary>
        /// <param name="cmTime">CmTime</param>
        public CmTimeExtended(CmTime cmTime) : base(cmTime) {
            SetTime(cmTime.GetTime());
        }

        /// <summary>Constructor</summary>
        /// <param name="dateTime">DateTime as source.</param>
        public CmTimeExtended(System.DateTime dateTime) {
            // Fields are taken from the UTC value; a local DateTime at 01:30 in UTC+2 is stored as
            // 23:30 of the previous day.
            dateTime = dateTime.ToUniversalTime();  // CmTime is in UTC
            Year = (ushort)dateTime.Year;
            Month = (ushort)dateTime.Month;
            Day = (ushort)dateTime.Day;
            Hours = (ushort)dateTime.Hour;
            Minutes = (ushort)dateTime.Minute;
            Seconds = (ushort)dateTime.Second;
            // Keeps the seconds counter in step with the calendar fields just set, since CompareTo
            // and the licence code read only the counter.
            SecondsSince01_01_2000 = GetTime();
        }

        /// <summary>
        /// Converts to DateTime object in local time
        /// </summary>
        public System.DateTime ToDateTime() {
            // GetDateTime converts back to local time, so this is not the inverse of the DateTime
            // constructor when the source was UTC.
            return GetDateTime();
        }

        /// <returns>-1: CmTime is before compareTime or compareTime is null, 0: equal, 1: CmTime is after compareTime</returns>
        public int CompareTo(CmTimeExtended compareTime) {
            // A null argument counts as later than this time, so CompareTo(null) returns -1,
            // unlike the IComparable convention.
            if (compareTime == null) {
                return -1;
            }
            // Comparison uses only the seconds counter, so sub-second differences are ignored.
            if (GetTime() == compareTime.GetTime()) {
                return 0;
            }
            else if (GetTime() < compareTime.GetTime()) {
                return -1;
            }
            return 1;
        }
    }
}
