using System;
using System.Collections.Generic;
using System.IO;
using JalvoNix.Desktop.LicenseManager.Wibu.Handlers;

namespace JalvoNix.Desktop.LicenseManager.Tests
{
    /// <summary>Gives the CodeMeter stand-in a fresh container file and collects handler logs.</summary>
    internal static class StandIn
    {
        public const string Ticket = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";

        public static void UseContainers(string text)
        {
            // Each call gets a new file, so a test never sees containers written by another. The
            // files are not deleted.
            var path = Path.Combine(Path.GetTempPath(), "cm-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text);
            // The variable is process-wide, so the last call decides the file for every test.
            Environment.SetEnvironmentVariable("CODEMETER_STANDIN_FILE", path);
        }

        public static void UseTwoContainers()
        {
            // Each license line belongs to the container line above it. A container line without
            // firm code and CmAct id is listed without CmAct info.
            UseContainers(
                "container 3-1234567 6000402 2002\n" +
                "license 6000402 2001 1 " + Ticket + " Chart Studio\n" +
                "license 6000402 1001 5 - Chart Viewer\n" +
                "container 1-7654321\n" +
                "license 6000402 3001 2\n");
        }
    }

    internal class LogSink : ITextSink
    {
        public List<string> Lines { get; } = new List<string>();

        public void Append(string text) => Lines.Add(text);

        public void AppendLine(string text) => Lines.Add(text);

        public void Clear() => Lines.Clear();
    }
}
