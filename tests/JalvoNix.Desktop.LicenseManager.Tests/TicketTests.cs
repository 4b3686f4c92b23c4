using System;
using System.Linq;
using System.Windows.Forms;
using JalvoNix.Desktop.LicenseManager.Helpers;
using JalvoNix.Desktop.LicenseManager.UI.ActivatingLicense;
using JalvoNix.Desktop.LicenseManager.UI.LicenseCheckedList;
using JalvoNix.Desktop.LicenseManager.UI.SelectContainerForActivation;
using JalvoNix.Desktop.LicenseManager.Wibu;
using WibuLcGatewayApi;
using Xunit;

namespace JalvoNix.Desktop.LicenseManager.Tests
{
    public class TicketTests
    {
        /// <summary>A ticket with licenses 3 and 7 (both for container type 1) and 9 (type 2).</summary>
        internal static TicketInformation CreateTicket(uint actionMask = 3, string cmContainer = "3-1234567")
        {
            // The local function captures actionMask and cmContainer, so all three licenses share
            // them.
            JsonLicense License(uint id, uint type) => new JsonLicense
            {
                Id = id, Name = "License " + id, ActionMask = actionMask, CmContainerTypeIds = new[] { type }, CmContainer = cmContainer
            };
            return TicketInformation.Create(new JsonTicketInformation
            {
                ticket = new JsonTicket { Id = StandIn.Ticket, licenses = new[] { License(3, 1), License(7, 1), License(9, 2) } },
                cmContainerTypes = new[]
                {
                    new JsonCmContainerType { Id = 1, FirmCode = 6000402, CmActId = "2002", Name = "Local" },
                    new JsonCmContainerType { Id = 2, FirmCode = 6000402, CmActId = "2099", Name = "Other" }
                }
            });
        }

        [Fact]
        public void GetTicketInformation_GatewayRefuses_ThrowsGetErrorText()
        {
            var error = Assert.Throws<InvalidOperationException>(() => WibuHelper.GetTicketInformation(StandIn.Ticket, "http://gateway.invalid/"));

            // The message is the one-line GetError text, then a newline and further detail.
            Assert.StartsWith("Error ServerNotFound contacting server." + Environment.NewLine, error.Message);
        }

        [Fact]
        public void GetError_OkIsEmpty_ErrorWithoutTextIsOneLine()
        {
            // Ok gives an empty string even when an error text is present. A null message still
            // yields the one-line text.
            Assert.Equal(string.Empty, WibuHelper.GetError(JsonReturnType.Ok, new JsonMessage.JsonReturnMessage { ErrorText = "x" }));
            Assert.Equal("Error ClientError contacting server.", WibuHelper.GetError(JsonReturnType.ClientError, null));
        }

        [Theory]
        [InlineData(null, "The Ticket field is required.")]
        [InlineData("ABCDE-FGHIJ", "Ticket should be in format XXXXX-XXXXX-XXXXX-XXXXX-XXXXX.")]
        [InlineData(StandIn.Ticket, "")]
        public void TicketValidation(string ticket, string message)
        {
            var viewModel = new ActivateLicenseViewModel { Ticket = ticket };

            // The indexer returns the validation error for the property. A valid ticket gives
            // empty text once trimmed.
            Assert.Equal(message, viewModel[nameof(viewModel.Ticket)].Trim());
        }

        [Fact]
        public void ContainerChoice_MatchingContainerFirst_OthersToCreate()
        {
            StandIn.UseTwoContainers();
            var viewModel = new SelectContainerForActivationViewModel();

            // Licenses 3 and 7 need type 1, which 3-1234567 has. License 9 needs type 2, which no
            // container has, so a create entry is added for it.
            viewModel.Update(CreateTicket().TicketLicenses.ToList());

            Assert.Equal(2, viewModel.Containers.Count);
            Assert.Equal("3-1234567", viewModel.CurrentItem.Id);
            Assert.False(viewModel.CreateContainer);
            Assert.True(viewModel.Containers[1].CreateContainer);
            Assert.Equal("Create container (6000402/2099) Other", viewModel.Containers[1].Caption);
        }

        /// <summary>
        /// The status label is bound to CreateContainer; under Mono it follows through MvvmUtils.Bind.
        /// </summary>
        [Fact]
        public void ContainerStatus_ShownWhenTheChosenContainerIsToBeCreated()
        {
            // With no container the only choice is one to create, so the label has to show.
            StandIn.UseContainers("");
            using (var form = new Form())
            {
                var view = new SelectContainerForActivationView();
                form.Controls.Add(view);
                // The form is shown first because Visible reads false while a control's parent is
                // not shown.
                form.Show();

                view.ViewModel.Update(CreateTicket().TicketLicenses.ToList());

                Assert.True(view.Controls.Find("statusDisplay", false)[0].Visible);
            }
        }

        [Fact]
        public void CheckedList_TickingALicense_RaisesItemsChangedAndIsReturned()
        {
            var viewModel = new LicenseCheckedListViewModel();
            viewModel.Update(CreateTicket().TicketLicenses);
            var changes = 0;
            viewModel.ItemsChanged += (s, e) => changes++;

            // Items follow ticket order, so index 1 is license 7.
            viewModel.Items[1].Checked = true;

            // Ticking one item raises exactly one event.
            Assert.Equal(1, changes);
            Assert.Equal(new uint[] { 7 }, viewModel.GetCheckedItems().Select(l => l.LicenseId));
        }
    }
}
