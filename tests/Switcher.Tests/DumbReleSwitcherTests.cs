/*
 * Tests the relay switcher of the DumbReleSwitcher assembly through SwitcherRun, with the board's
 * requests recorded as the ReleBoard output. A device that asks while denied waits for its class,
 * a device that asks while allowed is reset at once, and a board that stops answering turns a
 * toggle into a reset error. No watchdog lines are written.
 */
using QuavovelDeviceInterface;
using RelePowerSwitcher;
using Xunit;

namespace Switcher.Tests
{
    public class DumbReleSwitcherTests
    {
        /// <summary>
        /// Pad is on relay B for 200 ms and Screen on relay H for 100 ms, both on port 2.
        /// </summary>
        private const string Config =
            "<Switcher assembly='DumbReleSwitcher'><ComportNumber>2</ComportNumber>" +
            "<Rele index='B' interval='200'><Device>Pad</Device></Rele>" +
            "<Rele index='H' interval='100'><Device>Screen</Device></Rele></Switcher>";

        [Fact]
        public void DeniedDeviceWaitsForItsClassThenItsRelayIsToggledAndItIsPoweredUp()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                run.Start(new PowerSwitcher(), Config);
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                TestSimpleDevice screen = run.Register(new TestSimpleDevice("Screen"));

                run.AskDenied(pad);

                run.Switcher.AllowReset(DeviceType.All);
                Assert.Equal("Pad", SwitcherRun.Next(run.ResetDone, 3000));
                // Resets are already allowed, so the Screen's request toggles its relay at once.
                screen.AskReset();
                Assert.Equal("Screen", SwitcherRun.Next(run.ResetDone, 3000));
                Assert.Equal(1, pad.PowerUps);

                Assert.Equal(new[] { "connected on port 2", "relays 00", "relays 40 for 200 ms", "relays 00",
                    "relays 10 for 100 ms", "relays 00" }, run.Output("ReleBoard"));
            }
        }

        [Fact]
        public void ToggleOnABoardThatDoesNotAnswerReportsTheDevicesOfItsRelay()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                run.Start(new PowerSwitcher(), Config);
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                run.Switcher.AllowReset(DeviceType.All);

                // The board stops answering after the start, so the Pad's toggle fails and the Pad
                // is not powered up.
                run.Input("ReleBoard", "unplug");
                pad.AskReset();

                Assert.Equal("Pad", SwitcherRun.Next(run.ResetError, 3000));
                Assert.Null(SwitcherRun.Next(run.ResetDone, 500));
                Assert.Equal(0, pad.PowerUps);
            }
        }
    }
}
