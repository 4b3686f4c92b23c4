/*
 * Pairs a help file path with a keyword, held by both the chart and options view models.
 */
namespace JalvoNix.Charting.ChartControlContracts
{
    public class OnlineHelpInfo
    {
        public string HelpFilePath { get; set; }
        public string Keyword { get; set; }
    }
}
