/*
 * Tests the CrossBoard power switcher through SwitcherRun. SwitcherRun starts it from an XML
 * config, registers test devices and records each request the board driver gets as a line of the
 * CrossBoard output. Input sends "unplug" and "plug" to make the board stop or resume answering. A
 * device asking for a reset while resets are denied waits until its class is allowed; then its
 * relay is toggled for that relay's interval and the device is powered up. The watchdog test
 * drives WatchDogController directly.
 */
using System.Linq;
using System.Threading;
using System.Xml;
using CrossBoardSwitcher;
using CrossDrvLib;
using QuavovelDeviceInterface;
using TelraLio;
using Xunit;

namespace Switcher.Tests
{
    public class CrossBoardSwitcherTests
    {
        /// <summary>
        /// Pad and Display share relay D for 300 ms, Screen is on the relay indexed printer for 100
        /// ms, Connector is on C for 200 ms, and the watchdog is off.
        /// </summary>
        private const string Config =
            "<Switcher assembly='CrossBoardSwitcher'><ComportNumber>3</ComportNumber><WatchDog enabled='false'/>" +
            "<Rele index='D' interval='300'><Device>Pad</Device><Device>Display</Device></Rele>" +
            "<Rele index='printer' interval='100'><Device>Screen</Device></Rele>" +
            "<Rele index='C' interval='200'><Device>Connector</Device></Rele></Switcher>";

        [Fact]
        public void DeniedDeviceWaitsForItsClassThenItsRelayIsToggledAndItIsPoweredUp()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                run.Start(new PowerSwitcher(), Config);
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                TestConnector connector = run.Register(new TestConnector());

                // Both devices ask for a reset while resets are denied, so nothing is toggled yet.
                run.AskDenied(pad, connector);

                // Allowing All resets the Pad but leaves the connector waiting with no power-up;
                // the connector is reset only when PaymentServer is allowed below.
                run.Switcher.AllowReset(DeviceType.All);
                Assert.Equal("Pad", SwitcherRun.Next(run.ResetDone, 3000));
                Assert.Equal(1, pad.PowerUps);
                Assert.Equal(0, connector.PowerUps);

                run.Switcher.AllowReset(DeviceType.PaymentServer);
                Assert.Equal("Connector", SwitcherRun.Next(run.ResetDone, 3000));

                // With resets denied again, a new request from the Pad toggles nothing, so the
                // expected output ends with the connector's toggle.
                run.Switcher.DenyReset(DeviceType.All);
                run.AskDenied(pad);

                // The watchdog is off: its table is written and it is not enabled.
                Assert.Equal(new[] { "connected on port 3", "relays 00", "table 1.1.2 = 0", "table 1.1.12 = 300000",
                    "table 1.1.11 = 1", "table 1.1.3 = 60000", "relays 04 for 300 ms", "relays 00",
                    "relays 01 for 200 ms", "relays 00" }, run.Output("CrossBoard"));
            }
        }

        [Fact]
        public void DevicesOnOneRelayShareOneToggleAndEachRelayHasItsMask()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                run.Start(new PowerSwitcher(), Config);
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                TestSimpleDevice display = run.Register(new TestSimpleDevice("Display"));
                TestSimpleDevice screen = run.Register(new TestSimpleDevice("Screen"));

                run.AskDenied(pad, display, screen);
                run.Switcher.AllowReset(DeviceType.All);

                // Pad and Display share one relay, so a single toggle covers both, and all three
                // names come back from one Next call as listed.
                Assert.Equal("Display,Pad,Screen", SwitcherRun.Next(run.ResetDone, 3000));
                string[] output = run.Output("CrossBoard");
                Assert.Single(output, "relays 04 for 300 ms");
                Assert.Single(output, "relays 08 for 100 ms");
                // Each device is still powered up exactly once.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { pad.PowerUps, display.PowerUps, screen.PowerUps });
            }
        }

        [Fact]
        public void BoardThatDoesNotAnswerFailsTheStartOrReportsTheDevicesOfItsRelay()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                PowerSwitcher unplugged = new PowerSwitcher();
                run.Input("CrossBoard", "unplug");
                // With the board not answering, Start throws SwitcherInitializationException; a
                // fresh PowerSwitcher is used for the second start.
                Assert.Throws<SwitcherInitializationException>(delegate { run.Start(unplugged, Config); });

                run.Input("CrossBoard", "plug");
                run.Start(new PowerSwitcher(), Config);
                TestSimpleDevice pad = run.Register(new TestSimpleDevice("Pad"));
                run.Switcher.AllowReset(DeviceType.All);

                // The board stops answering after a good start, so the toggle fails: the Pad is
                // reported through ResetError, no ResetDone comes within 500 ms, and the Pad is
                // not powered up.
                run.Input("CrossBoard", "unplug");
                pad.AskReset();
                Assert.Equal("Pad", SwitcherRun.Next(run.ResetError, 3000));
                Assert.Null(SwitcherRun.Next(run.ResetDone, 500));
                Assert.Equal(0, pad.PowerUps);

                run.Input("CrossBoard", "plug");
                // Once the board answers again the same Pad can be reset, so a failed toggle does
                // not block later requests.
                pad.AskReset();
                Assert.Equal("Pad", SwitcherRun.Next(run.ResetDone, 3000));
            }
        }

        [Fact]
        public void WatchDogWritesItsTableAndIsFedUntilStopped()
        {
            using (SwitcherRun run = new SwitcherRun())
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml("<WatchDog enabled='true'><AutostartEnabled>true</AutostartEnabled>" +
                    "<StartupTime>120000</StartupTime><WaitingTime>400</WaitingTime><ResetMode>2</ResetMode></WatchDog>");
                // The controller is built over the board driver alone, with no switcher, and it
                // still writes to the CrossBoard output.
                WatchDogController watchDog = new WatchDogController(new CrossDrvClass());
                watchDog.Config.Load(document.DocumentElement);

                watchDog.Start();
                // Within one second, with a WaitingTime of 400 ms, the test expects at least three
                // feeds and no expiry, and the last line is the watchdog being disabled by Stop.
                Thread.Sleep(1000);
                watchDog.Stop();

                string[] output = run.Output("CrossBoard");
                Assert.Equal(new[] { "table 1.1.2 = 2", "table 1.1.12 = 120000", "table 1.1.11 = 2", "table 1.1.3 = 400",
                    "watchdog enabled, 400 ms" }, output.Take(5));
                Assert.True(output.Count(line => line == "watchdog reset") >= 3);
                Assert.DoesNotContain("watchdog expired: the board resets the computer", output);
                Assert.Equal("watchdog disabled", output.Last());

                // A watchdog that is off only has its table written, and stops without a thread.
                document.LoadXml("<WatchDog enabled='false'/>");
                WatchDogController off = new WatchDogController(new CrossDrvClass());
                off.Config.Load(document.DocumentElement);
                off.Start();
                off.Stop();
                // Skip(output.Length) keeps only the lines written for the second controller.
                Assert.Equal(new[] { "table 1.1.2 = 0", "table 1.1.12 = 300000", "table 1.1.11 = 1", "table 1.1.3 = 60000" },
                    run.Output("CrossBoard").Skip(output.Length));
            }
        }
    }
}
