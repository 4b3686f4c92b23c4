using JalvoNix.Charting.Contracts;
using Xunit;

namespace JalvoNix.Charting.Contracts.Tests
{
    public class ChartDataTests
    {
        [Fact]
        public void DebuggerDisplayShowsValueOrNullMarker()
        {
            var withValue = new ChartData { Index = 3, DisplayString = "North", Value = 2.5 };
            var missing = new ChartData { Index = 4, DisplayString = "South" };

            Assert.Equal(string.Format("ChartData (Index=3, Display='North',  Value='{0}')", 2.5), withValue.DebuggerDisplay);
            Assert.Equal("ChartData (Index=4, Display='South',  Value='<< null >>')", missing.DebuggerDisplay);
        }
    }
}
