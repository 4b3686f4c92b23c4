using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JalvoNix.Desktop.LicenseManager.Helpers;
using JalvoNix.Desktop.LicenseManager.Wibu;
using JalvoNix.Desktop.LicenseManager.Wibu.Handlers;
using WibuLcGatewayApi;
using Xunit;

namespace JalvoNix.Desktop.LicenseManager.Tests
{
    public class HandlerTests
    {
        /// <summary>
        /// Tests check this as a prefix, because more text may follow it.
        /// </summary>
        private const string Refused = "Error ServerNotFound contacting server.";

        /// <summary>
        /// Fills the fields every handler config shares. The .invalid host cannot resolve, so every
        /// gateway call is refused and logged.
        /// </summary>
        private static T Configure<T>(T config, LogSink log) where T : HandlerBaseConfig
        {
            config.FirmCode = 6000402;
            config.CmActId = "2002";
            config.ServerUrl = "http://gateway.invalid/";
            config.Log = log;
            return config;
        }

        [Fact]
        public void Activation_GatewayRefuses_LogsStepsAndRefusal()
        {
            StandIn.UseTwoContainers();
            var log = new LogSink();

            new ActivationHandler(Configure(new ActivationHandlerConfig { Ticket = StandIn.Ticket, TicketLicenseIds = "3", ContainerSerialNr = "3-1234567" }, log)).Execute();

            Assert.Equal(new[] { "Activating licenses.", "Getting container context.", "Downloading activation." }, log.Lines.Take(3));
            Assert.StartsWith(Refused, log.Lines[3]);
            // Exactly four lines, so nothing is logged after the refusal.
            Assert.Equal(4, log.Lines.Count);
        }

        [Fact]
        public void Activation_UnknownContainer_FailsBeforeTheGateway()
        {
            StandIn.UseTwoContainers();
            var log = new LogSink();

            // Serial 9-999 is in neither container, so the error comes before any download line.
            new ActivationHandler(Configure(new ActivationHandlerConfig { Ticket = StandIn.Ticket, ContainerSerialNr = "9-999" }, log)).Execute();

            Assert.Equal(new[] { "Activating licenses.", "Getting container context.", "Error during activating license." }, log.Lines);
        }

        [Fact]
        public void Activation_CreateContainer_RefusedLicenseFileCreatesNone()
        {
            // An empty container file means there is no container, so the handler has to create
            // one.
            StandIn.UseContainers("");
            var log = new LogSink();

            new ActivationHandler(Configure(new ActivationHandlerConfig { Ticket = StandIn.Ticket, CreateContainerAutomatically = true }, log)).Execute();

            Assert.StartsWith(Refused, log.Lines[1]);
            // A refused license file must leave no container behind.
            Assert.Empty(WibuHelper.GetSystemContainers());
        }

        [Fact]
        public void Deactivation_TicketInformationRefused_Logged()
        {
            StandIn.UseTwoContainers();
            var log = new LogSink();

            new DeactivationHandler(Configure(new DeactivationHandlerConfig { Ticket = StandIn.Ticket, ContainerSerialNr = "3-1234567", CheckedLicenseIds = new HashSet<uint>() }, log)).Execute();

            Assert.Equal(new[] { "Deactivating license.", "Getting ticket information" }, log.Lines.Take(2));
            Assert.StartsWith(Refused, log.Lines[2]);
        }

        /// <summary>
        /// The id checks run on the gateway's ticket information, which the refusing stand-in never gives,
        /// so they are called on information built here.
        /// </summary>
        [Theory]
        [InlineData(1u, "3-1234567", new uint[] { 3 }, "No licenses to deactivate for ticket 'ABCDE-xxxxx-xxxxx-xxxxx-xxxxx'.")]
        [InlineData(3u, "1-7654321", new uint[] { 3 }, "No licenses to deactivate in container '3-1234567'.")]
        [InlineData(3u, "3-1234567", new uint[] { 3, 8 }, "Some licenses were not activated in container '3-1234567' and therefore they cannot be deactivated.")]
        [InlineData(3u, "3-1234567", new uint[] { 3, 7 }, "3;7")]
        public void Deactivation_LicenseIdChecks(uint actionMask, string licenseContainer, uint[] checkedIds, string expected)
        {
            var handler = new DeactivationHandler(new DeactivationHandlerConfig
            {
                Ticket = StandIn.Ticket, ContainerSerialNr = "3-1234567", CheckedLicenseIds = new HashSet<uint>(checkedIds)
            });
            // Reached through reflection because the method is not public.
            var method = typeof(DeactivationHandler).GetMethod("GetTicketLicenseIds", BindingFlags.Instance | BindingFlags.NonPublic);

            string result;
            try
            {
                result = (string)method.Invoke(handler, new object[] { TicketTests.CreateTicket(actionMask, licenseContainer) });
            }
            catch (TargetInvocationException e) when (e.InnerException is InvalidSingleOperationException)
            {
                result = e.InnerException.Message;
            }

            // Mask 1 leaves nothing to deactivate. A license bound to 1-7654321 fails the
            // container check. Id 8 is not on the ticket. Ids 3 and 7 come back joined as "3;7".
            Assert.Equal(expected, result);
        }

        [Fact]
        public void Synchronization_EachContainerOfTheType_RefusalLoggedAndLoopCompletes()
        {
            StandIn.UseTwoContainers();
            var log = new LogSink();

            new SynchronizationHandler(Configure(new SynchronizationHandlerConfig(), log)).Execute();

            // Only 3-1234567 carries CmAct id 2002, so exactly one container is found.
            Assert.Equal(new[] { "1 container(s) found.", "Synchronizing container '3-1234567'.", "Getting container context.", "Downloading update." }, log.Lines.Take(4));
            Assert.StartsWith(Refused, log.Lines[4]);
            // The loop still logs completion after a refused container.
            Assert.Equal("Synchronizing completed.", log.Lines.Last());
        }

        [Fact]
        public void IsLicenseUpToDate_OnlyCode10095()
        {
            // Only internal code 10095 counts as up to date; null gives false rather than an
            // exception.
            Assert.True(SynchronizationHandler.IsLicenseUpToDate(new JsonMessage.JsonReturnMessage { InternalErrorCode = 10095 }));
            Assert.False(SynchronizationHandler.IsLicenseUpToDate(new JsonMessage.JsonReturnMessage { InternalErrorCode = 10094 }));
            Assert.False(SynchronizationHandler.IsLicenseUpToDate(null));
        }

        [Fact]
        public void CodeMeterWrapper_UpdateGoesToTheContainerOfTheLastContext()
        {
            StandIn.UseTwoContainers();
            var wrapper = new CodeMeterWrapper(new JsonCmContainerType { FirmCode = 6000402, CmActId = "2002" });

            Assert.True(wrapper.GetRemoteContext("3-1234567", out var request));
            Assert.Contains("license 6000402 1001 5", request);
            // The update goes to the container picked by the last GetRemoteContext. It adds 4001
            // and removes 1001, which leaves 2001 and 4001.
            Assert.True(wrapper.SetRemoteUpdate("license 6000402 4001 1 - Added\nremove 6000402 1001"));

            var licenses = WibuHelper.GetSystemLicenses(WibuHelper.GetSystemContainers().First());
            Assert.Equal(new uint[] { 2001, 4001 }, licenses.Select(l => l.ProductCode));
        }

        [Fact]
        public void CodeMeterWrapper_RegisterCmActLicense_GivesTheNewSerial()
        {
            StandIn.UseTwoContainers();
            var wrapper = new CodeMeterWrapper(new JsonCmContainerType { FirmCode = 6000402, CmActId = "2002" });

            Assert.True(wrapper.RegisterCmActLicense("container 3-555 6000402 2002", out var serialNr));

            Assert.Equal("3-555", serialNr);
            // The new container is appended after the existing one.
            Assert.Equal(new[] { "3-1234567", "3-555" }, wrapper.GetCmContainerList());
            // Text that does not parse gives false.
            Assert.False(wrapper.RegisterCmActLicense("not a licence file", out _));
        }
    }
}
