using JalvoNix.Charting.Contracts;
using Xunit;

namespace JalvoNix.Charting.ChartAdapter.Tests
{
    public class ChartAdapterTests
    {
        [Fact]
        public void SupportedChartTypesAreAllChartTypesWithoutAChartControl()
        {
            IChartAdapter adapter = new ChartAdapter();

            // Assert.Equal compares the two sequences element by element, so the order of the
            // supported types matters as well as the members.
            Assert.Equal(new[] { ChartType.Bar, ChartType.Column, ChartType.Pie, ChartType.Doughnut, ChartType.Line },
                         adapter.GetSupportedChartTypes());
        }
    }
}
