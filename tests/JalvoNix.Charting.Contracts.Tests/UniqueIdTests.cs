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
            Assert.False(new UniqueAttributeID("Abc").Equals(new UniqueAttributeID("abc")));
            Assert.NotEqual(new UniqueAttributeID(), new UniqueAttributeID());
        }
    }
}
