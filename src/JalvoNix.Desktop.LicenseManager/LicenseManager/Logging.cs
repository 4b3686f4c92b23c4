/*
 * Writes diagnostic output into a folder named after the firm code, under a base path. WriteFile
 * stores a byte payload as a timestamped file, and WriteEntry appends a timestamped line to one
 * shared log. Both call Enabled first, so a null base path makes every call do nothing. Both
 * create the folder when needed through GetPathName. Any exception while writing is swallowed, so
 * logging never interrupts the caller.
 */
using System;
using System.IO;
using System.Text;

namespace LicenseManager
{
    public class Logging
    {
        string baseLogPath;
        uint firmCode;
        /// <summary>
        /// Date and time fields are zero-padded from local time. For 09:05:07 the time part reads
        /// 090507, followed by the container text and the extension.
        /// </summary>
        string fileNameFormat = "{0,4:0000}{1,2:00}{2,2:00}-{3,2:00}{4,2:00}{5,2:00}-{6}.{7}";
        string logEntryFormat = "{0,4:0000}{1,2:00}{2,2:00}-{3,2:00}{4,2:00}{5,2:00}: {6}\r\n";
        string logFileName = "events.log";

        public Logging(string baseLogPath, uint firmCode)
        {
            this.baseLogPath = baseLogPath;
            this.firmCode = firmCode;
        }

        public void WriteFile(string fileExtension, byte[] fileContext, CmContainer cmContainer)
        {
            if (Enabled())
            {
                try
                {
                    string pathName = GetPathName();
                    DateTime dt = DateTime.Now;

                    string fileName = string.Format(fileNameFormat, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, cmContainer, fileExtension);
                    // The payload is decoded as UTF-8 before writing. A second write in the same
                    // second for the same container and extension replaces the earlier file.
                    File.WriteAllText(string.Format("{0}\\{1}", pathName, fileName), Encoding.UTF8.GetString(fileContext));
                }
                catch (Exception) {}
            }
        }

        public void WriteEntry(string message)
        {
            if (Enabled())
            {
                try
                {
                    string pathName = GetPathName();

                    // All entries for one firm code go into the same events.log, one line per
                    // call, with CRLF endings.
                    string fileName = string.Format("{0}\\{1}", pathName, logFileName);
                    DateTime dt = DateTime.Now;

                    string entry = string.Format(logEntryFormat, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, message);
                    File.AppendAllText(fileName, entry);
                }
                catch (Exception) { }
            }
        }

        private bool Enabled()
        {
            return baseLogPath != null;
        }

        private string GetPathName()
        {
            string pathName = string.Format(@"{0}\{1}", baseLogPath, firmCode);

            if (!Directory.Exists(pathName))
                Directory.CreateDirectory(pathName);

            return pathName;
        }
    }
}
