/*
 * Checks that the empty switcher keeps the same rules with no board: a Pad that asks while denied
 * is powered up once resets are allowed, and the connector still waits for its own class. The
 * extern alias is needed because its PowerSwitcher has the same full name as the CrossBoard one.
 */
extern alias EmptySwitcher;
using QuavovelDeviceInterface;
using Xunit;

namespace Switcher.Tests
{
    public class EmptySwitcherTests
    {
        [Fact]
        public void DeniedDeviceWaitsForItsClassThenIsPoweredUpWithoutHardware()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                run.Start(new EmptySwitcher::CrossBoardSwitcher.PowerSwitcher(), "<Switcher assembly='EmptySwitcher'/>");
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                TestConnector connector = run.Register(new TestConnector());

                run.AskDenied(pad, connector);

                run.Switcher.AllowReset(DeviceType.All);
                Assert.Equal("Pad", SwitcherRun.Next(run.ResetDone, 3000));
                Assert.Equal(1, pad.PowerUps);
                Assert.Equal(0, connector.PowerUps);
            }
        }
    }
}
