// Stand-in for the CodeMeter runtime API: a UTC time kept both as calendar fields and as seconds since 2000-01-01.
using System;

namespace CodeMeter
{
    public class CmTime
    {
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public CmTime()
        {
            SetTime(0);
        }

        public CmTime(uint time)
        {
            SetTime(time);
        }

        public CmTime(CmTime cmTime)
        {
            SetTime(cmTime.GetTime());
        }

        public ushort Year { get; set; }
        public ushort Month { get; set; }
        public ushort Day { get; set; }
        public ushort Hours { get; set; }
        public ushort Minutes { get; set; }
        public ushort Seconds { get; set; }
        public uint SecondsSince01_01_2000 { get; set; }

        /// <summary>Sets the counter and the calendar fields from seconds since 2000-01-01.</summary>
        public void SetTime(uint seconds)
        {
            var t = Epoch.AddSeconds(seconds);
            Year = (ushort)t.Year;
            Month = (ushort)t.Month;
            Day = (ushort)t.Day;
            Hours = (ushort)t.Hour;
            Minutes = (ushort)t.Minute;
            Seconds = (ushort)t.Second;
            SecondsSince01_01_2000 = seconds;
        }

        /// <summary>Seconds since 2000-01-01, computed from the calendar fields.</summary>
        public uint GetTime()
        {
            return (uint)(ToUtc() - Epoch).TotalSeconds;
        }

        /// <summary>The time in local time.</summary>
        public DateTime GetDateTime()
        {
            return ToUtc().ToLocalTime();
        }

        private DateTime ToUtc()
        {
            return new DateTime(Year, Month, Day, Hours, Minutes, Seconds, DateTimeKind.Utc);
        }
    }
}
