using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace JalvoNix.Desktop.LicenseManager.Helpers
{
    internal static class TicketHelper
    {
        /// <summary>
        /// Gets ticket from the clipboard.
        /// </summary>
        /// <remarks>
        /// This method should be called only from UI thread.
        /// </remarks>
        public static string GetTicketFromClipboard()
        {
            if (!Clipboard.ContainsText(TextDataFormat.Text))
                return null;

            // The text is trimmed and only the first five-group match is taken, so surrounding
            // text is tolerated.
            var result = Regex.Match(Clipboard.GetText(TextDataFormat.Text).Trim(), @"\w{5}-\w{5}-\w{5}-\w{5}-\w{5}");

            if (!result.Success)
                return null;

            string ticket = result.Value;

            return ticket;
        }

        /// <summary>
        /// Replaces parts of ticket with Xs.
        /// Ticket looks like "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY".
        /// Obfuscated string looks like "ABCDE-xxxxx-xxxxx-xxxxx-xxxxx".
        /// </summary>
        /// <param name="ticket">Ticket.</param>
        public static string Obfuscate(string ticket)
        {
            // Null or empty gives an empty string; a non-empty value shorter than five characters
            // makes Substring throw.
            if (string.IsNullOrEmpty(ticket))
                return string.Empty;

            return ticket.Substring(0, 5) + "-xxxxx-xxxxx-xxxxx-xxxxx";
        }
    }
}
