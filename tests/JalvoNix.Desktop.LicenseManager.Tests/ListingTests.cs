using System.Linq;
using JalvoNix.Desktop.LicenseManager.Helpers;
using Xunit;

namespace JalvoNix.Desktop.LicenseManager.Tests
{
    public class ListingTests
    {
        [Fact]
        public void GetSystemContainers_ListsEachBox_CmActBoxAlsoWithItsInfo()
        {
            StandIn.UseTwoContainers();

            var containers = WibuHelper.GetSystemContainers().ToList();

            // 3-1234567 appears twice, and only the first entry carries the CmAct id and firm
            // code.
            Assert.Equal(new[] { "3-1234567", "3-1234567", "1-7654321" }, containers.Select(c => c.Id));
            Assert.Equal("2002", containers[0].CmActId);
            Assert.Equal(6000402u, containers[0].FirmCode);
            Assert.Null(containers[1].CmActId);
        }

        [Fact]
        public void GetSystemLicenses_OrderedByProductCode_WithNameAndTicket()
        {
            StandIn.UseTwoContainers();
            var container = WibuHelper.GetSystemContainers().First();

            var licenses = WibuHelper.GetSystemLicenses(container).ToList();

            // Licenses are sorted by product code, not file order, so 1001 comes before 2001.
            Assert.Equal(new uint[] { 1001, 2001 }, licenses.Select(l => l.ProductCode));
            Assert.Equal("Chart Studio", licenses[1].Name);
            Assert.Equal(StandIn.Ticket, licenses[1].CmLicense.Ticket);
            // A "-" in the ticket field is read as no ticket.
            Assert.Null(licenses[0].CmLicense.Ticket);
        }
    }
}
