/*
 * Drives the front end through whole interfaces: the shipped one, loaded once and shared, and
 * small inline ones that each test parses under its own name prefix. The shipped-interface tests
 * click at layout coordinates, type key codes through KeyDown, raise service events through the
 * recording transport and check the active screen, variables and the logged commands. The other
 * tests exercise the parser's refusals, the numpad's input rules and the timer's firing. Because
 * the front end is shared, the shipped tests send the active screen back to "start" when they
 * finish.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Pinicola;
using Pinicola.Activity;
using Pinicola.Parsing;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// Puts these tests in the shared collection, so they run one after another with the other
    /// front-end tests.
    /// </summary>
    [Collection("Front end")]
    public class InterfaceTests
    {
        /// <summary>
        /// Together with shippedLoaded, this makes the shipped interface load only once, whichever
        /// test asks for it first.
        /// </summary>
        private static readonly object shippedLock = new object();
        private static bool shippedLoaded;
        /// <summary>
        /// firstScreen and connected are captured at load time, because later tests change the
        /// active screen and clear the command log.
        /// </summary>
        private static string firstScreen;
        private static bool connected;

        /// <summary>
        /// The shipped interface, parsed and started once, as Main does.
        /// </summary>
        private static void LoadShippedInterface()
        {
            lock (shippedLock)
            {
                if (shippedLoaded)
                    return;
                Front.Parse(new StreamReader(Manager.Instance.InterfaceFilename));
                // The script adapter is initialized and the script started before StartInterface,
                // so the script's screens and handlers are in place when the first screen is
                // shown.
                Manager.Instance.InitializeScriptAdapter();
                Manager.Instance.StartScript();
                // Clearing the log here leaves only what StartInterface sends, so connected
                // reflects the interface start alone.
                Front.Transport.Commands.Clear();
                Manager.Instance.StartInterface();
                firstScreen = Front.ActiveScreen;
                connected = Front.Transport.Commands.Contains("InterfaceConnected");
                shippedLoaded = true;
            }
        }

        [Fact]
        public void ShippedInterfaceBuildsItsScreensAndHandlersAndShowsTheStartScreen()
        {
            LoadShippedInterface();

            foreach (string screen in new string[] { "start", "menu", "number", "cash", "wait", "reply", "card", "device", "alert" })
                Assert.NotNull(new Pinicola.Scripting.Interface().Screens[screen]);
            Assert.Equal("start", firstScreen);
            Assert.True(connected);

            // The script put a button on the menu for each provider of the menu file.
            Assert.Equal("Mobile", new Pinicola.Scripting.Interface().Screens["menu"].GetControl("Mobile").Name);
            Front.Click("start", 180, 470);
            Assert.Equal("menu", Front.ActiveScreen);
            Front.Click("menu", 160, 530);
            Assert.Equal("start", Front.ActiveScreen);

            // Pausing switches to "alert", and resuming returns to the screen that was active
            // before.
            Front.Transport.RaisePause(true);
            Assert.Equal("alert", Front.ActiveScreen);
            Front.Transport.RaiseResume(true);
            Assert.Equal("start", Front.ActiveScreen);
        }

        [Fact]
        public void ShippedInterfacePaysInCashForAProviderChosenFromTheMenu()
        {
            LoadShippedInterface();
            Front.Transport.Commands.Clear();

            Front.Click("menu", 160, 170);
            Assert.Equal("number", Front.ActiveScreen);
            Assert.Equal("Mobile operator", Front.Value("providerName"));
            // A number that the provider's expression refuses is cleared, and the pad takes digits at once.
            foreach (char digit in "1234567890")
                Manager.Instance.InterfaceManager.KeyDown(digit, false, false, false);
            // Key code 13 is Enter. The number 1234567890 fails the provider's check, so the
            // screen stays on "number" and the variable is emptied.
            Manager.Instance.InterfaceManager.KeyDown(13, false, false, false);
            Assert.Equal("number", Front.ActiveScreen);
            Assert.Equal("", Front.Value("number"));
            foreach (char digit in "9161234567")
                Manager.Instance.InterfaceManager.KeyDown(digit, false, false, false);
            Assert.Equal("9161234567", Front.Value("number"));
            Manager.Instance.InterfaceManager.KeyDown(13, false, false, false);

            Assert.Equal("cash", Front.ActiveScreen);
            // The ten digits 9161234567 are shown grouped as (916) 123-45-67.
            Assert.Equal("(916) 123-45-67", Front.Value("numberText"));
            Assert.Equal(20, Front.Value("paymentKey").Length);
            // Entering "cash" begins a session and enables the bill acceptor with an empty list of
            // forbidden nominals.
            Assert.Equal(new string[] { "BeginSession", "EnableBillAcceptor " }, Front.Transport.Commands.ToArray());

            Front.Transport.RaiseBillAccepted(100);
            Front.Transport.RaiseBillAccepted(50);
            // Two bills of 100 and 50 add up to a sum of 150.
            Assert.Equal("150", Front.Value("sum"));
            Assert.Contains("Interface/Sounds/note.wav",
                File.ReadAllText(Path.Combine(Front.DeviceFolder, "Sound.output")));
            Front.Click("cash", 600, 500);
            Assert.Equal("wait", Front.ActiveScreen);
            // The request carries the sum twice, formatted with two decimals (150 becomes 150.00),
            // and the 20-character key generated earlier.
            Assert.Equal("CreateRequest MobilePayment provider=1;phone_number=9161234567;gross_sum=150.00;net_sum=150.00;key=" + Front.Value("paymentKey") + ";",
                Front.Transport.Commands[3]);

            Front.Transport.RaiseRequestCompleted("MobilePayment", "accepted");
            Assert.Equal("reply", Front.ActiveScreen);
            // The check uses the formatted number from numberText, not the raw digits.
            Assert.Equal("PrintCheck PaymentCheck Service=Mobile operator;Account=(916) 123-45-67;Sum=150.00;", Front.Transport.Commands[4]);
            Front.Transport.RaiseCheckPrinted();
            Assert.Equal("EndSession", Front.Transport.Commands[5]);
            // Returning to "start" leaves the shared front end where the next shipped test expects
            // it.
            Manager.Instance.InterfaceManager.SetActiveScreen("start");
        }

        [Fact]
        public void ShippedCardScreenShowsOnlyWhatTheCardAcceptorReports()
        {
            LoadShippedInterface();
            Front.Transport.Commands.Clear();

            Front.Click("start", 400, 450);
            Assert.Equal("card", Front.ActiveScreen);
            foreach (char digit in "120")
                Manager.Instance.InterfaceManager.KeyDown(digit, false, false, false);
            Manager.Instance.InterfaceManager.ClickDown(400, 530);
            Manager.Instance.InterfaceManager.ClickUp(400, 530);
            // Typing 120 and then clicking at (400, 530) begins a session and asks the reader to
            // accept 120.
            Assert.Equal(new string[] { "BeginSession", "AcceptCard 120" }, Front.Transport.Commands.ToArray());

            // The card reader reports no card id and no operation id.
            Front.Transport.RaiseCardAccepted("", "");
            Pinicola.Visualization.Controls.TextBox text =
                (Pinicola.Visualization.Controls.TextBox)new Pinicola.Scripting.Interface().Screens["card"].GetControl("cardText");
            // Replaces each ${name} token in the text box with the variable's current value and
            // removes carriage returns, so the assertions below compare against \n line ends.
            string shown = Regex.Replace(text.Text, @"\$\{(\w+)\}", token => Front.Value(token.Groups[1].Value)).Replace("\r", "");
            Assert.Contains("Amount: 120\n", shown);
            Assert.EndsWith("\nPaid by card.\n", shown);
            // No line may end in a colon, which would mean a label whose value was empty.
            Assert.DoesNotMatch(new Regex(@":\s*$", RegexOptions.Multiline), shown);
            Manager.Instance.InterfaceManager.SetActiveScreen("start");
        }

        [Fact]
        public void ParserDropsMisplacedTagsAndRefusesBadValues()
        {
            // A Button placed directly under Interface, outside any Screen, is dropped, so asking
            // the screen for it throws ArgumentException.
            Front.Parse("<Interface firstScreen='pm_screen' width='10' height='10'><Button name='pm_button' />" +
                "<Screen name='pm_screen' /></Interface>");
            Assert.Throws<ArgumentException>(delegate { new Pinicola.Scripting.Interface().Screens["pm_screen"].GetControl("pm_button"); });

            // Each of these three parses is refused: a date variable with an empty initial value,
            // a boolean written as "maybe", and a fractional coordinate of 1.5.
            Assert.Throws<ParsingException>(delegate
            {
                Front.Parse("<Interface firstScreen='x' width='10' height='10'><Variable name='pb_bad' type='date' initialValue='' /></Interface>");
            });
            Assert.Throws<ParsingException>(delegate
            {
                Front.Parse("<Interface firstScreen='x' width='10' height='10'><Screen name='pb_screen'>" +
                    "<Button name='pb_button' enabled='maybe' /></Screen></Interface>");
            });
            Assert.Throws<ParsingException>(delegate
            {
                Front.Parse("<Interface firstScreen='x' width='10' height='10'><Screen name='pn_screen'>" +
                    "<Button name='pn_button' x='1.5' y='0' width='10' height='10' /></Screen></Interface>");
            });
        }

        [Fact]
        public void NumpadTypesDigitsErasesThemAndTellsWhenTheInputIsComplete()
        {
            Front.Parse(@"<Interface firstScreen='n_screen' width='300' height='400'>
                <Variable name='n_value' type='string' initialValue='' />
                <Variable name='n_state' type='string' initialValue='' />
                <Screen name='n_screen'>
                  <Numpad name='n_pad' x='0' y='0' width='300' height='400' inputLength='3' buttonWidth='80' buttonHeight='80' variable='n_value'>
                    <ClickEvent name='n_click' /><IncompleteEvent name='n_incomplete' /><CompleteEvent name='n_complete' />
                  </Numpad>
                </Screen>
                <EventHandlers>
                  <Handler name='n_h1' event='n_incomplete'><Set variable='n_state' value='incomplete' /></Handler>
                  <Handler name='n_h2' event='n_complete'><Set variable='n_state' value='complete' /></Handler>
                </EventHandlers>
              </Interface>");
            Manager.Instance.InterfaceManager.SetActiveScreen("n_screen");

            Manager.Instance.InterfaceManager.KeyDown('4', false, false, false);
            // 96 + 2 is 98, the Windows virtual-key code for keypad 2, so the keypad and the
            // top-row digits both type.
            Manager.Instance.InterfaceManager.KeyDown(96 + 2, false, false, false);
            Assert.Equal("42", Front.Value("n_value"));
            // With 2 of the 3 digits set by inputLength, the pad raises its incomplete event.
            Assert.Equal("incomplete", Front.Value("n_state"));
            // The button "0" is the middle one of the bottom row.
            Front.Click("n_screen", 150, 350);
            Assert.Equal("420", Front.Value("n_value"));
            Assert.Equal("complete", Front.Value("n_state"));
            // The input already holds its 3 digits, so a fourth digit is ignored.
            Manager.Instance.InterfaceManager.KeyDown('5', false, false, false);
            Assert.Equal("420", Front.Value("n_value"));
            // Key 8 (Backspace) removes the last digit, and key 46 (Delete) empties the input.
            Manager.Instance.InterfaceManager.KeyDown(8, false, false, false);
            Assert.Equal("42", Front.Value("n_value"));
            Manager.Instance.InterfaceManager.KeyDown(46, false, false, false);
            Assert.Equal("", Front.Value("n_value"));
        }

        [Fact]
        public void TimerRaisesItsEventOnceAfterItsTimeoutWhileItsScreenIsShown()
        {
            Front.Parse(@"<Interface firstScreen='c_screen' width='100' height='100'>
                <Variable name='c_count' type='int' initialValue='0' />
                <Screen name='c_screen'>
                  <ActivateEvent name='c_shown' />
                  <Timer name='c_timer' event='c_elapsed' enabled='false' timeout='50' />
                </Screen>
                <Screen name='c_other' />
                <EventHandlers>
                  <Handler name='c_h1' event='c_shown'><SetTimerState name='c_timer' enabled='true' /></Handler>
                  <Handler name='c_h2' event='c_elapsed'><Add variable='c_count' value='1' /></Handler>
                </EventHandlers>
              </Interface>");
            Manager.Instance.InterfaceManager.SetActiveScreen("c_screen");
            // After 400 ms, a timer with a 50 ms timeout has had time to fire more than once, yet
            // the count is 1, so it fires only once.
            System.Threading.Thread.Sleep(400);
            Assert.Equal("1", Front.Value("c_count"));

            // Showing the screen again re-enables the timer, but leaving it at once, before 50 ms,
            // keeps it from firing; the count stays at 1.
            Manager.Instance.InterfaceManager.SetActiveScreen("c_other");
            Manager.Instance.InterfaceManager.SetActiveScreen("c_screen");
            Manager.Instance.InterfaceManager.SetActiveScreen("c_other");
            System.Threading.Thread.Sleep(200);
            Assert.Equal("1", Front.Value("c_count"));
        }
    }
}
