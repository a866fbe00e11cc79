using System;
using System.Text.RegularExpressions;
using Service.Tests;
using Xunit;

namespace Switcher.Tests
{
    /// <summary>
    /// The reset of a device through the service, with each switcher in its Switcher slot: the test
    /// device (TestSimpleDevice, a simple device of the service) asks for a reset while the terminal
    /// waits for a customer.
    /// </summary>
    public class ServiceResetTests
    {
        private const string Awaiting = "в состояние AwaitingState по событию billAcceptorInitialized";
        private const string PausedForTheReset = "из состояния AwaitingState в состояние PauseState по событию resetDeviceRequestEvent";
        private const string Resumed = "из состояния PauseState в состояние AwaitingState по событию resumeRequest";

        /// <summary>
        /// The terminal pauses, the switcher that it allows power-cycles the device, powers it up and
        /// reports the reset done, and the terminal resumes; then the board's output is checked.
        /// </summary>
        private static void ResetThroughTheService(string switcher, Action<ServiceHarness> checkBoard)
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                service.SetNode("Quavovel/Adapters/Switcher", switcher);
                service.SetNode("Quavovel/SimpleDevices", "<SimpleDevices><SimpleDevice assembly='Switcher.Tests' /></SimpleDevices>");
                service.Start();
                FrontEndClient frontEnd = service.ConnectFrontEnd();
                Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains(Awaiting); }));

                service.DeviceInput("ResetTestDevice", "reset");

                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("ResetTestDevice") == "powered up\n"; }));
                Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains(Resumed); }));
                Assert.True(ServiceHarness.Until(delegate { return Array.Exists(frontEnd.Calls, call => call.StartsWith("Resume(")); }));
                string log = service.Log();
                Assert.InRange(log.IndexOf(PausedForTheReset), 0, log.IndexOf(Resumed));
                checkBoard(service);
            }
        }

        [Fact]
        public void CrossBoardSwitcherTogglesTheDeviceRelayAndFeedsTheWatchDog()
        {
            ResetThroughTheService("<Switcher assembly='CrossBoardSwitcher'><ComportNumber>1</ComportNumber>" +
                "<WatchDog enabled='true'><AutostartEnabled>false</AutostartEnabled><WaitingTime>400</WaitingTime><ResetMode>1</ResetMode></WatchDog>" +
                "<Rele index='D' interval='300'><Device>ResetTestDevice</Device></Rele></Switcher>", delegate(ServiceHarness service)
            {
                Func<int> feeds = delegate { return Regex.Matches(service.DeviceOutput("CrossBoard"), "watchdog reset\n").Count; };
                Assert.Contains("watchdog enabled, 400 ms\n", service.DeviceOutput("CrossBoard"));
                Assert.Matches("relays 04 for 300 ms\n(watchdog reset\n)*relays 00\n", service.DeviceOutput("CrossBoard"));
                int fed = feeds();
                Assert.True(ServiceHarness.Until(delegate { return feeds() >= fed + 2; }));
                Assert.DoesNotContain("watchdog expired", service.DeviceOutput("CrossBoard"));
            });
        }

        [Fact]
        public void DumbReleSwitcherTogglesTheDeviceRelay()
        {
            ResetThroughTheService("<Switcher assembly='DumbReleSwitcher'><ComportNumber>2</ComportNumber>" +
                "<Rele index='A' interval='300'><Device>ResetTestDevice</Device></Rele></Switcher>", delegate(ServiceHarness service)
            {
                Assert.Contains("relays 01 for 300 ms\nrelays 00\n", service.DeviceOutput("ReleBoard"));
            });
        }

        [Fact]
        public void EmptySwitcherResetsWithoutHardware()
        {
            ResetThroughTheService("<Switcher assembly='EmptySwitcher' />", delegate { });
        }

        /// <summary>
        /// The device is on a relay that the board lacks: the switcher's worker logs the failed pass and
        /// starts again; the exception must not leave the thread, which ends the service's process.
        /// </summary>
        [Theory]
        [InlineData("<Switcher assembly='CrossBoardSwitcher'><ComportNumber>1</ComportNumber><WatchDog enabled='false'/><Rele index='A' interval='300'><Device>ResetTestDevice</Device></Rele></Switcher>")]
        [InlineData("<Switcher assembly='DumbReleSwitcher'><ComportNumber>2</ComportNumber><Rele index='Z' interval='300'><Device>ResetTestDevice</Device></Rele></Switcher>")]
        public void ARelayTheBoardLacksFailsThePassAndTheWorkerStartsAgain(string switcher)
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                service.SetNode("Quavovel/Adapters/Switcher", switcher);
                service.SetNode("Quavovel/SimpleDevices", "<SimpleDevices><SimpleDevice assembly='Switcher.Tests' /></SimpleDevices>");
                service.Start();
                service.ConnectFrontEnd();
                Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains(Awaiting); }));

                service.DeviceInput("ResetTestDevice", "reset");

                Assert.True(ServiceHarness.Until(delegate { return service.Log().Contains("Перезапуск потока PowerSwitcher"); }));
                Assert.Contains("PowerSwitcher - Ошибка в потоке PowerSwitcher", service.Log());
            }
        }
    }
}
