using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GaldaVia;
using KeyPadDevice;
using Quavovel.MessageMapping;
using Service.Tests;
using Xunit;

// The pad's stand-in finds its device files through the process-wide KIOSK_DEVICES: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KeyPad.Tests
{
    /// <summary>
    /// The pad's driver and the simple device on the shipped config's node, against the pad's stand-in
    /// at the other end of the serial line, fed through KeyPad.input in a folder of the test's own.
    /// </summary>
    public class PadTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the Guid gives each test a folder of its
        /// own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "KeyPad.Tests." + Guid.NewGuid().ToString("N"));

        public PadTests()
        {
            Directory.CreateDirectory(folder);
            // The variable is process-wide, which is why the assembly attribute above makes the
            // tests run one at a time.
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("KIOSK_DEVICES", null);
            Directory.Delete(folder, true);
        }

        private static XmlNode ShippedNode()
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(ServiceHarness.BinFolder, "QuavovelService.exe.config"));
            // Each call loads a fresh document, so a test can change the node it gets without
            // affecting other copies.
            return config.SelectSingleNode("configuration/Quavovel/SimpleDevices/SimpleDevice");
        }

        private void Press(string line)
        {
            // Each press is one newline-terminated line, appended after earlier ones.
            File.AppendAllText(Path.Combine(folder, "KeyPad.input"), line + "\n");
        }

        private string Output()
        {
            return File.ReadAllText(Path.Combine(folder, "KeyPad.output"));
        }

        [Fact]
        public void TheExchangesKeepToTheFramingThatSetModeChooses()
        {
            DrvZT598 pad = new DrvZT598();
            // Init reports success as true; Connect and the other commands return 0 for success.
            Assert.True(pad.Init(ShippedNode()));
            Assert.Equal(0, pad.Connect());
            Assert.Equal("ZT598 stand-in  ", pad.Version);
            Assert.Equal("00000059", pad.SerialNumber);

            // Halves from 10 up as 'A'..'F', then frames without the trailing 03h, then with it again.
            foreach (long control in new long[] { 0x37, 0x08, 0x09 })
            {
                pad.Control = control;
                // Every pass must set the mode and then read the version correctly under the new
                // framing.
                Assert.Equal(0, pad.SetMode());
                Assert.Equal(0, pad.GetHardwareVersion());
                Assert.Equal("ZT598 stand-in  ", pad.Version);
            }
            Assert.Contains("open COM12 9600 Eight None One RequestToSend\n", Output());
            // Splitting on the text gives one more piece than the number of matches, so
            // subtracting 1 counts the matches: three, one for each pass.
            Assert.Equal(3, Output().Split(new string[] { "command E status 4" }, StringSplitOptions.None).Length - 1);
            pad.Disconnect();
        }

        [Fact]
        public void AnUnpluggedPadTimesOutAndARefusedCommandGivesThePadsStatus()
        {
            DrvZT598 pad = new DrvZT598();
            pad.Init(ShippedNode());
            Assert.Equal(0, pad.Connect());

            Press("unplug");
            // The pad answers nothing after unplug, so GetHardwareVersion is retried until it
            // returns 128, the code that goes with the timeout description.
            Assert.True(ServiceHarness.Until(() => pad.GetHardwareVersion() == 128));
            Assert.Equal("Таймаут при выполнении команды", pad.ResultCodeDescription);

            Press("plug");
            // After plug the same command is retried until it succeeds again.
            Assert.True(ServiceHarness.Until(() => pad.GetHardwareVersion() == 0));
            pad.PlainText = "0123456789ABCDEF";
            // The pad refuses the command, and its status shows up as 224 with the matching
            // description.
            Assert.Equal(224, pad.DataEncrypt());
            Assert.Equal("Неверные команды", pad.ResultCodeDescription);
            pad.Disconnect();
        }

        [Fact]
        public void KeysReachTheTerminalThroughTheKeyMapAndTheCallsAreAnswered()
        {
            KeyPadDevice.KeyPad keyPad = new KeyPadDevice.KeyPad();
            List<string> answers = new List<string>();
            // The events can arrive on another thread, so every access to answers is locked.
            keyPad.ExecutionSucceed += delegate(ISimpleDevice sender, string result) { lock (answers) answers.Add(sender.Name + ":" + result); };
            keyPad.ExecutionFailed += delegate(ISimpleDevice sender, string result) { lock (answers) answers.Add("failed:" + result); };
            keyPad.Initialize(ShippedNode());

            Press("press enter");   // not in the key map
            Press("press 5");
            Assert.True(ServiceHarness.Until(() => { lock (answers) return answers.Count > 0; }));
            Assert.Equal("KeyPad:5", answers[0]);
            // Both key codes went out on the line, even though only one of them became an answer.
            Assert.Contains("key 13\nkey 53\n", Output());

            // The first Execute, before unplug, should answer with the version. The loop below
            // repeats Execute until the timeout failure appears.
            keyPad.Execute("test");
            Press("unplug");
            Assert.True(ServiceHarness.Until(() => { keyPad.Execute("test"); lock (answers) return answers.Contains("failed:Таймаут при выполнении команды"); }));
            // The first two answers are the mapped key and the version from the first test call.
            Assert.Equal(new[] { "KeyPad:5", "KeyPad:ZT598 stand-in" }, answers.GetRange(0, 2));
        }

        [Fact]
        public void WrongSerialSettingsOrARepeatedKeyStopTheDevice()
        {
            // Four separately loaded copies, each with one fault, and each must make Initialize
            // throw.
            XmlNode speed = ShippedNode();
            speed.SelectSingleNode("KeypadDriver/BaudRate").InnerText = "9601";
            XmlNode parity = ShippedNode();
            parity.SelectSingleNode("KeypadDriver/Parity").InnerText = "sometimes";
            XmlNode noDriver = ShippedNode();
            noDriver.RemoveChild(noDriver.SelectSingleNode("KeypadDriver"));
            XmlNode repeatedKey = ShippedNode();
            XmlNode bind = repeatedKey.SelectSingleNode("KeyMap/Bind");
            // A copy of the first Bind is added, so one key is bound twice.
            bind.ParentNode.AppendChild(bind.CloneNode(true));

            foreach (XmlNode node in new[] { speed, parity, noDriver, repeatedKey })
                Assert.Throws<SimpleDeviceInitializationException>(() => new KeyPadDevice.KeyPad().Initialize(node));
        }

        [Fact]
        public void AMessageTakesItsVariablesFromItsOwnEnvironmentThenTheGlobalOneAndAnUnknownOneFails()
        {
            MessageMappingAdapter mapping = new MessageMappingAdapter();
            mapping.GlobalEnvironment["TerminalParameters"] = "TerminalNumber=007;";
            mapping.GlobalEnvironment["CollectionParameters"] = "CollectionNumber=0;";
            MessageEnvironment local = mapping.CreateLocalEnvironment();
            local["CollectionParameters"] = "CollectionNumber=1;";

            // The local value of CollectionParameters wins over the global one, and
            // TerminalParameters falls back to the global environment.
            Assert.Equal("CollectionNumber=1;TerminalNumber=007;", local.ReplaceTokens("${CollectionParameters}${TerminalParameters}"));
            // Setting the local value leaves the global one unchanged.
            Assert.Equal("CollectionNumber=0;", mapping.GlobalEnvironment.ReplaceTokens("${CollectionParameters}"));
            // An unknown variable comes out as ArgumentException with MissingVariableException as
            // its inner exception.
            ArgumentException error = Assert.Throws<ArgumentException>(() => local.ReplaceTokens("${CollectionParameters}${Unknown}"));
            Assert.IsType<MissingVariableException>(error.InnerException);
        }
    }
}
