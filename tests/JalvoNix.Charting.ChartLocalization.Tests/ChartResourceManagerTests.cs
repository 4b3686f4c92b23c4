using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using JalvoNix.Charting.ChartLocalization;
using Xunit;

namespace JalvoNix.Charting.ChartLocalization.Tests
{
    public class ChartResourceManagerTests
    {
        [Fact]
        public void GetStringReadsTheGroupsResources()
        {
            Assert.Equal("Cancel", ChartResourceManager.GetString("ChartText.Cancel", CultureInfo.InvariantCulture));
            Assert.Equal("Chart settings of \"{0}\"", ChartResourceManager.GetString("ChartText.ChartSettingsTitle", CultureInfo.InvariantCulture));
            // The de-DE lookup is expected to return the same English text as the invariant
            // culture.
            Assert.Equal("Loading data...", ChartResourceManager.GetString("ChartText.LoadingData", new CultureInfo("de-DE")));
        }

        /// <summary>
        /// Hands GetString a text with escapes under a group of its own.
        /// </summary>
        private class EscapedText : ResourceManager
        {
            public override string GetString(string name)
            {
                // The verbatim string holds backslash sequences, not control characters. Any other
                // name gives null.
                return name == "Lines" ? @"One\nTwo\tThree\r" : null;
            }
        }

        [Fact]
        public void GetStringTurnsEscapesIntoControlCharacters()
        {
            // The private static m_htManager table is keyed by resource base name. The part of the
            // key before the dot picks the group, so this entry answers "EscapeTest.*" lookups.
            // The entry is never removed, so it stays for later tests.
            var managers = (Hashtable)typeof(ChartResourceManager).GetField("m_htManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            managers["JalvoNix.Charting.ChartLocalization.Resources.EscapeTest"] = new EscapedText();

            Assert.Equal("One\nTwo\tThree\r", ChartResourceManager.GetString("EscapeTest.Lines", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void UndoCaptionsMapToTextKeys()
        {
            // Only the bare caption is mapped; "Copy Right" shares the copy key. An unknown
            // caption or null gives null rather than throwing.
            Assert.Equal("SSGearCommandInsertCells", ChartResourceManager.GetUndoDisplayTextKey("Insert Cells"));
            Assert.Equal("SSGearCommandCopy", ChartResourceManager.GetUndoDisplayTextKey("Copy Right"));
            Assert.Equal("CommandFont", ChartResourceManager.GetUndoDisplayTextKey("Format Font"));
            Assert.Null(ChartResourceManager.GetUndoDisplayTextKey("Sort"));
            Assert.Null(ChartResourceManager.GetUndoDisplayTextKey(null));
        }
    }
}
