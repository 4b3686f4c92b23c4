using System.Collections.Generic;
using JalvoNix.Charting.Contracts;
using Xunit;

namespace JalvoNix.Charting.Contracts.Tests
{
    public class UniqueIdTests
    {
        [Fact]
        public void AttributeIdsAreEqualByOrdinalText()
        {
            Assert.True(new UniqueAttributeID("Abc").Equals((object)new UniqueAttributeID("Abc")));
            // Comparison is ordinal and case-sensitive, so "Abc" and "abc" are different ids.
            Assert.False(new UniqueAttributeID("Abc").Equals(new UniqueAttributeID("abc")));
            // Ids made with the parameterless constructor are never equal to each other.
            Assert.NotEqual(new UniqueAttributeID(), new UniqueAttributeID());
        }

        [Fact]
        public void ChartAndTableIdsAreEqualByOrdinalText()
        {
            Assert.True(new UniqueChartID("c1").Equals((object)new UniqueChartID("c1")));
            Assert.False(new UniqueChartID("c1").Equals(new UniqueChartID("C1")));
            Assert.NotEqual(new UniqueChartID(), new UniqueChartID());
            Assert.True(new UniqueTableID("t1").Equals((object)new UniqueTableID("t1")));
            Assert.False(new UniqueTableID("t1").Equals(new UniqueTableID("T1")));
            Assert.NotEqual(new UniqueTableID(), new UniqueTableID());
        }

        [Fact]
        public void IdsOfDifferentKindsOrNullAreNeverEqual()
        {
            // Equal text is not enough; the id type must match too.
            Assert.False(new UniqueAttributeID("x").Equals((object)new UniqueChartID("x")));
            Assert.False(new UniqueChartID("x").Equals((object)new UniqueTableID("x")));
            Assert.False(new UniqueTableID("x").Equals((object)new UniqueAttributeID("x")));
            Assert.False(new UniqueTableID("x").Equals((object)null));
            Assert.False(new UniqueChartID("x").Equals((UniqueChartID)null));
        }

        [Fact]
        public void EqualIdsFindTheSameDictionaryEntry()
        {
            // Hash codes have to follow the ordinal equality, or a lookup with a freshly built id
            // would miss the entry.
            var data = new Dictionary<UniqueAttributeID, string> { { new UniqueAttributeID("sales"), "Sales" } };
            Assert.Equal("Sales", data[new UniqueAttributeID("sales")]);
            Assert.False(data.ContainsKey(new UniqueAttributeID("Sales")));
        }
    }
}
