/*
 * Tests the Windows printer configurator at three levels. The plug-in alone is checked for
 * compatibility, and the pane control alone is checked on a settings round trip. The full program,
 * in a temporary program folder, then switches the printer adapter to this plug-in and runs its
 * wizard twice. The first run is refused with an error box, and the second run saves values. The
 * saved config is then read back, and the service prints a check with it. Window code runs on an
 * STA thread through Ui.Run, and Answers closes each modal window in the order queued.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Service.Tests;
using SydeVia.WindowsPrinter;
using SydeVia.WindowsPrinter.Configurator;
using SydeVia.Xenus;
using SydeVia.Xenus.Wizard;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// The Windows printer's configurator (061): its page and wizard in the program, and the
    /// service printing with what it saved.
    /// </summary>
    public class WindowsPrinterConfiguratorTests
    {
        /// <summary>
        /// Finds the named editor anywhere under root, then the text box inside that editor, so
        /// editors that share inner names such as txtValue are told apart.
        /// </summary>
        private static void SetText(Control root, string editor, string field, string text)
        {
            Ui.SetText(Ui.Find<Control>(root, editor), field, text);
        }

        [Fact]
        public void PluginRecognisesItsDefaultAndRefusesTheFiscalPrinters()
        {
            WindowsPrinterConfigurationPlugin plugin = new WindowsPrinterConfigurationPlugin();
            FrPrinterConfigurator.FrPrinterConfigurationPlugin fiscal = new FrPrinterConfigurator.FrPrinterConfigurationPlugin();
            Assert.True(plugin.IsCompatible(plugin.DefaultConfiguration));
            Assert.EndsWith("/" + plugin.DefaultConfiguration.Name, plugin.ConfigurationPath);
            Assert.False(plugin.IsCompatible(fiscal.DefaultConfiguration));
            Assert.False(fiscal.IsCompatible(plugin.DefaultConfiguration));
        }

        [Fact]
        public void SettingsMakeARoundTripThroughThePanesControllers()
        {
            Settings defaults = new Settings(new WindowsPrinterConfigurationPlugin().DefaultConfiguration);
            // The clone gets one changed value in every settings group, so a group that the pane
            // fails to load or save shows up as an XML difference.
            Settings other = (Settings)defaults.Clone();
            other.DocumentSettings.LeftMargin = 1;
            other.DocumentSettings.Width = 0;
            other.FeedLineSettings.BaseHeight = 2;
            other.TextLineSettings.FontBig.FamilyName = "DejaVu Sans";
            other.TextLineSettings.FontSmall.Size = 6.5f;
            other.BarcodeLineSettings.BaseHeight = 3;
            other.ImageLineSettings.BaseHeight = 4;
            Ui.Run(delegate
            {
                using (ConfigurationPaneCtrl pane = new ConfigurationPaneCtrl())
                {
                    pane.LoadSettingsFrom(other);
                    Assert.True(pane.Completed);
                    // Saving starts from the defaults, so any field the pane does not write keeps
                    // its default and breaks the comparison with other.
                    Settings saved = (Settings)defaults.Clone();
                    pane.SaveSettingsTo(saved);
                    Assert.Equal(other.ToXmlString("Printer"), saved.ToXmlString("Printer"));
                }
            });
        }

        [Fact]
        public void WizardFromThePageRefusesAValueOutOfRangeAndTheServicePrintsWithWhatItSaved()
        {
            // The folder holds descriptors for three plug-ins, and the current directory moves
            // there until dispose.
            using (ProgramFolder folder = new ProgramFolder("FrPrinterConfigurator", "SydeVia.WindowsPrinter.Configurator", "SydeVia.GprsConnectorConfigurator"))
            {
                ProgramTests.InProgram(delegate(MainForm form)
                {
                    Control page = ProgramTests.OpenPage(form, "Quavovel/Адаптеры/Адаптер принтера.");
                    ComboBox plugins = Ui.Find<ComboBox>(page, "pluginComboBox");
                    // Choosing a plug-in opens a modal message box, and the assignment blocks
                    // until it closes. Answers must therefore exist before the assignment so its
                    // timer can press Yes.
                    using (new Answers(Answers.Press("Yes")))
                        plugins.SelectedIndex = plugins.Items.IndexOf("Windows-принтер.");
                    // The page is fetched again from pagePanel because the earlier reference is
                    // not used after the plug-in change.
                    page = Ui.Find<Panel>(form, "pagePanel").Controls[0];
                    // The page shows the saved document, font and line settings, read-only.
                    InputIntegerCtrl leftMargin = Ui.Find<InputIntegerCtrl>(page, "iiLeftMargin");
                    Assert.Equal(10, leftMargin.Value);
                    Assert.True(leftMargin.ReadOnly);
                    Assert.Equal(14f, Ui.Find<FontSettingsCtrl>(page, "fsBig").FontSize);

                    // Three answers are queued in order: the first wizard, the error box and a
                    // second wizard. Captions[1] is therefore the error box's caption.
                    using (Answers answers = new Answers(
                        Answers.On<WizardForm>(delegate(WizardForm wizard)
                        {
                            // Input that is no number holds back the preview and Finish.
                            SetText(wizard, "iiLeftMargin", "txtValue", "x");
                            Assert.False(Ui.Button(wizard, "Готово").Enabled);
                            Assert.False(Ui.Button(Ui.Find<Control>(wizard, "dspDocumentSettingsPane"), "Просмотр...").Enabled);
                            // "-5" parses as a number, so Finish is pressed with an out-of-range
                            // margin, and the error box answered next follows.
                            SetText(wizard, "iiLeftMargin", "txtValue", "-5");
                            Ui.Button(wizard, "Готово").PerformClick();
                        }),
                        Answers.Press("OK"),
                        Answers.On<WizardForm>(delegate(WizardForm wizard)
                        {
                            SetText(wizard, "iiLeftMargin", "txtValue", "60");
                            SetText(wizard, "fsBig", "txtFontSize", "16");
                            // iiBaseHeight is looked up inside flsSettingsEditor, so another
                            // editor with the same name cannot be hit.
                            SetText(Ui.Find<Control>(wizard, "flsSettingsEditor"), "iiBaseHeight", "txtValue", "20");
                            Ui.Button(wizard, "Готово").PerformClick();
                        })))
                    {
                        // The click blocks while each wizard is modal. The Answers timer still
                        // ticks because the modal loop pumps this thread's messages.
                        Ui.Find<Button>(page, "configureButton").PerformClick();
                        Assert.Equal("Ошибка сохранения настроек", answers.Captions[1]);
                    }
                });
                // The values typed in the second wizard (60, 16, 20) must appear in the file the
                // program wrote.
                XmlDocument config = new XmlDocument();
                config.LoadXml(folder.ConfigText);
                XmlNode printer = config.SelectSingleNode("configuration/Quavovel/Adapters/Printer");
                Assert.Equal("SydeVia.WindowsPrinter", printer.Attributes["assembly"].Value);
                Assert.Equal("60", printer.SelectSingleNode("Document/LeftMargin").InnerText);
                Assert.Equal("16", printer.SelectSingleNode("TextLine/Fonts/Big/Size").InnerText);
                Assert.Equal("20", printer.SelectSingleNode("FeedLine/BaseHeight").InnerText);

                using (ServiceHarness service = new ServiceHarness(folder.ConfigText))
                {
                    service.SetNode("Quavovel/Settings/FrontEndExecutable", "<FrontEndExecutable>QuavovelKeyListener.exe</FrontEndExecutable>");
                    // The front end and technical server nodes are replaced so that the service
                    // can run under the harness.
                    service.SetNode("Quavovel/Adapters/TechnicalServer", "<TechnicalServer assembly=\"EmptyTechnicalServerAdapter\" />");
                    service.Start();
                    FrontEndClient frontEnd = service.ConnectFrontEnd();
                    frontEnd.Dispatcher.InterfaceConnected();
                    Assert.True(frontEnd.WaitFor("Resume(True)"));
                    frontEnd.Dispatcher.BeginSession();
                    frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=1;Sum=10.00;");
                    Assert.True(frontEnd.WaitFor("CheckPrinted()"));
                    // The first output line of the device ends with ": " and a file name in
                    // DevicesFolder, and that file is the printed page image.
                    string line = service.DeviceOutput("WindowsPrinter").Split('\n')[0];
                    // The text starts at the saved left margin (1/100 inch, one pixel each).
                    using (Bitmap page = new Bitmap(Path.Combine(service.DevicesFolder, line.Substring(line.IndexOf(": ") + 2))))
                    {
                        // left starts at the image width and falls to the x of any dark pixel
                        // found. Each row scans only up to the current left. For example, a dark
                        // pixel at x=63 makes later rows stop before 63, so left ends at the
                        // leftmost dark pixel.
                        int left = page.Width;
                        for (int y = 0; y < page.Height; y++)
                            for (int x = 0; x < left; x++)
                                if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                                    left = x;
                        // The range allows for the glyph's own blank edge beyond the 60-pixel
                        // margin.
                        Assert.InRange(left, 60, 70);
                    }
                }
            }
        }
    }
}
