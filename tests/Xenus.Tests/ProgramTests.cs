/*
 * Drives the configuration program's MainForm as a person would. A ProgramFolder is prepared with
 * the listed plug-ins, the form is shown inside Ui.Run, and OpenPage walks the options tree to
 * open a slot's page. Dialogs raised by a click are answered through Answers. Results are then
 * checked in the folder's config text, in a ServiceHarness started from that text, or in a file or
 * UDP traffic that the program produces. Each test disposes its folder at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using SydeVia.Xenus;
using Service.Tests;
using SydeVia.Xenus.Wizard;
using Xunit;

namespace Xenus.Tests
{
    /// <summary>
    /// The configuration program as a person runs it: its tree, a slot's page, the wizard run
    /// from the page and the log page.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// These are the plug-in assemblies handed to each ProgramFolder that needs slot pages. The
        /// log-page test passes none.
        /// </summary>
        private static readonly string[] Plugins = new string[]
        {
            "SydeVia.Xenus.GeneralConfigurationPlugin", "SydeVia.DraroVan.XenusConfigurator",
            "SydeVia.CrossBoardSwitcherConfigurator", "SydeVia.DumbReleSwitcherConfigurator",
            "SydeVia.EmptySwitcherConfigurator", "EmptyTechnicalServerConfigurator", "EmptyConnectorConfigurator",
            "EmptyPaymentServerConfigurator", "FrPrinterConfigurator", "SydeVia.KeypadConfigurator",
            "SydeVia.PinicolaConfigurator", "SydeVia.CaldaNor"
        };

        /// <summary>
        /// Shows a new MainForm, pumps for 200 ms so the tree and first page are built, runs the
        /// body, and then disposes the form.
        /// </summary>
        internal static void InProgram(Step<MainForm> body)
        {
            Ui.Run(delegate
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Ui.Pump(200);
                    body(form);
                }
            });
        }

        internal delegate void Step<T>(T form);

        /// <summary>
        /// Each step of the path must match a node's text exactly at its level of the tree. If
        /// several nodes match, the last one is taken. A missing step fails with its text.
        /// </summary>
        internal static Control OpenPage(MainForm form, string path)
        {
            TreeView tree = Ui.Find<TreeView>(form, "optionsTree");
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path.Split('/'))
            {
                node = null;
                foreach (TreeNode candidate in nodes)
                    if (candidate.Text == text)
                        node = candidate;
                Assert.True(node != null, "no tree node " + text);
                nodes = node.Nodes;
            }
            // Selecting the final node makes the form put that slot's page into pagePanel. After
            // the 100 ms pump the page is read as the panel's first control.
            tree.SelectedNode = node;
            Ui.Pump(100);
            return Ui.Find<Panel>(form, "pagePanel").Controls[0];
        }

        [Fact]
        public void TreeListsEveryGroupAndSlotAndASlotPageShowsItsSettings()
        {
            using (new ProgramFolder(Plugins))
            {
                InProgram(delegate(MainForm form)
                {
                    List<string> texts = new List<string>();
                    // Groups sit under the first root node. Slots are recorded as group/slot, so
                    // each expected slot is matched together with its group.
                    foreach (TreeNode group in Ui.Find<TreeView>(form, "optionsTree").Nodes[0].Nodes)
                    {
                        texts.Add(group.Text);
                        foreach (TreeNode slot in group.Nodes)
                            texts.Add(group.Text + "/" + slot.Text);
                    }
                    foreach (string expected in new string[] { "Сервис", "Общие настройки", "Интерфейс", "Простые устройства",
                        "Адаптеры/Адаптер купюро-приемника", "Адаптеры/Адаптер контроллера питания.", "Адаптеры/Адаптер принтера.",
                        "Адаптеры/Адаптер картоприемника.", "Адаптеры/Адаптер подключения.", "Адаптеры/Адаптер платежного сервера",
                        "Адаптеры/Адаптер сервера технического мониторинга." })
                        Assert.Contains(expected, texts);

                    Control page = OpenPage(form, "Quavovel/Адаптеры/Адаптер контроллера питания.");
                    // The shipped power controller slot uses the cross-board switcher on port 1.
                    // The simple-devices page shows the keypad informer in its infoPanel.
                    Assert.Equal("Контроллер питания кросс-платы", Ui.Find<ComboBox>(page, "pluginComboBox").Text);
                    Assert.Equal("1", Ui.Find<TextBox>(page, "textBox_ComportNumber").Text);
                    Assert.IsType<SydeVia.KeypadConfigurator.KeypadConfiguratorInformer>(Ui.Find<Panel>(OpenPage(form, "Quavovel/Простые устройства"), "infoPanel").Controls[0]);
                });
            }
        }

        private static void NoteLoadedAssemblies()
        {
            // Runs inside the service's AppDomain and stores the simple names of its loaded
            // assemblies, joined by commas, in that domain's data under "loaded".
            AppDomain.CurrentDomain.SetData("loaded", string.Join(",", Array.ConvertAll(AppDomain.CurrentDomain.GetAssemblies(),
                delegate(Assembly assembly) { return assembly.GetName().Name; })));
        }

        [Fact]
        public void AdaptersChosenAndSettingsFinishedInTheWizardAreWhatTheServiceThenRuns()
        {
            using (ProgramFolder folder = new ProgramFolder(Plugins))
            {
                InProgram(delegate(MainForm form)
                {
                    ComboBox switchers = Ui.Find<ComboBox>(OpenPage(form, "Quavovel/Адаптеры/Адаптер контроллера питания."), "pluginComboBox");
                    // Switching the adapter asks for confirmation, which is answered Yes. The
                    // assertion after the form closes shows that the Switcher node was replaced.
                    using (new Answers(Answers.Press("Yes")))
                        switchers.SelectedIndex = switchers.Items.IndexOf("Заглушка контроллера питания");
                    Button defaults = Ui.Find<Button>(OpenPage(form, "Quavovel/Адаптеры/Адаптер сервера технического мониторинга."), "defaultButton");
                    // Restoring the technical monitoring server slot to its defaults also asks for
                    // confirmation, answered Yes.
                    using (new Answers(Answers.Press("Yes")))
                        defaults.PerformClick();
                    Button configure = Ui.Find<Button>(OpenPage(form, "Quavovel/Общие настройки"), "configureButton");
                    // The wizard is finished with a company name and a front-end executable. The
                    // company name is later looked for on the printed check.
                    using (new Answers(Answers.On<WizardForm>(delegate(WizardForm wizard)
                    {
                        Ui.SetText(wizard, "textBox_CompanyName", "Kiosk LLC");
                        Ui.SetText(wizard, "textBox_FrontEndExecutable", "QuavovelKeyListener.exe");
                        Ui.Button(wizard, "Готово").PerformClick();
                    })))
                        configure.PerformClick();
                });
                // The choice reaches the saved config text as a bare Switcher element naming
                // EmptySwitcher.
                Assert.Contains("<Switcher assembly=\"EmptySwitcher\" />", folder.ConfigText);

                // The service runs from exactly the text the program saved. It must load the
                // chosen adapters and not the previous switcher.
                using (ServiceHarness service = new ServiceHarness(folder.ConfigText))
                {
                    service.Start();
                    service.Run(NoteLoadedAssemblies);
                    string[] loaded = ((string)service.Domain.GetData("loaded")).Split(',');
                    Assert.Contains("EmptySwitcher", loaded);
                    Assert.Contains("EmptyTechnicalServerAdapter", loaded);
                    Assert.DoesNotContain("CrossBoardSwitcher", loaded);
                    FrontEndClient frontEnd = service.ConnectFrontEnd();
                    // The front end connects, the service answers Resume(True), and a session is
                    // opened so that a payment check can be printed.
                    frontEnd.Dispatcher.InterfaceConnected();
                    Assert.True(frontEnd.WaitFor("Resume(True)"));
                    frontEnd.Dispatcher.BeginSession();
                    frontEnd.Dispatcher.PrintCheck("PaymentCheck", "Service=Связь;Account=1;Sum=10.00;");
                    // The company name typed in the wizard must appear on the fiscal printer's
                    // output.
                    Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("FiscalPrinter").Contains("Kiosk LLC"); }));
                }
            }
        }

        [Fact]
        public void WizardRunFromThePageRefusesAWrongValueAndItsCancelChangesNothing()
        {
            using (ProgramFolder folder = new ProgramFolder(Plugins))
            {
                // The shipped text is kept so the end of the test can show that nothing was
                // written.
                string shipped = folder.ConfigText;
                InProgram(delegate(MainForm form)
                {
                    Button configure = Ui.Find<Button>(OpenPage(form, "Quavovel/Общие настройки"), "configureButton");
                    // Three windows are answered in turn. First the wizard gets a non-numeric
                    // capacity and Finish, then the save error box is closed with OK, and then the
                    // wizard, shown again, is cancelled. The captions confirm that order.
                    using (Answers answers = new Answers(
                        Answers.On<WizardForm>(delegate(WizardForm wizard)
                        {
                            Ui.SetText(wizard, "textBox_CashBoxCapacity", "12x");
                            Ui.Button(wizard, "Готово").PerformClick();
                        }),
                        Answers.Press("OK"),
                        Answers.On<WizardForm>(delegate(WizardForm wizard) { Ui.Button(wizard, "Отмена").PerformClick(); })))
                    {
                        configure.PerformClick();
                        Assert.Equal(new string[] { "Общие настройки", "Ошибка сохранения настроек", "Общие настройки" }, answers.Captions);
                    }
                    // After the cancel the page still shows the shipped capacity 1000, and the
                    // config text matches the shipped one, so neither the refused save nor the
                    // cancel wrote anything.
                    Assert.Equal("1000", Ui.Find<TextBox>(Ui.Find<Panel>(form, "pagePanel"), "textBox_CashBoxCapacity").Text);
                });
                Assert.Equal(shipped, folder.ConfigText);
            }
        }

        [Fact]
        public void InterfaceLinkStartsTheDesignerWithTheFrontEndsPath()
        {
            using (ProgramFolder folder = new ProgramFolder(Plugins))
            {
                // A stand-in designer beside the program that notes the argument it was started with.
                string designer = Path.Combine(folder.Path, "SydeVia.InterfaceDesigner.exe");
                // The designer is a shell script that writes its first argument to designer.args
                // in its working directory. The args file is read from folder.Path, and chmod
                // makes the script executable so the program can start it.
                File.WriteAllText(designer, "#!/bin/sh\nprintf '%s' \"$1\" > designer.args\n");
                Process.Start("chmod", "+x " + designer).WaitForExit();
                InProgram(delegate(MainForm form)
                {
                    LinkLabel link = Ui.Find<LinkLabel>(OpenPage(form, "Quavovel/Интерфейс"), "linkLabel_setup");
                    // OnLinkClicked is not public, so it is invoked by reflection to raise a click
                    // on the label's first link.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                });
                string arguments = Path.Combine(folder.Path, "designer.args");
                // The designer runs as a separate process, so the test polls up to 50 times at 100
                // ms, about 5 s, for the args file.
                for (int i = 0; i < 50 && !File.Exists(arguments); i++)
                    Thread.Sleep(100);
                // The program starts the designer with the front end's executable name as the
                // argument.
                Assert.Equal("PinicolaGui.exe", File.ReadAllText(arguments));
            }
        }

        [Fact]
        public void LogPageShowsWhatArrivesOnItsUdpPort()
        {
            // Binding a UdpClient to port 0 lets the system pick a free port. The probe is closed
            // at once so the log page can bind that port.
            int port;
            using (UdpClient probe = new UdpClient(0))
                port = ((System.Net.IPEndPoint)probe.Client.LocalEndPoint).Port;
            // The service page needs no plug-ins, so the folder is created without any.
            using (new ProgramFolder())
            {
                InProgram(delegate(MainForm form)
                {
                    Control page = OpenPage(form, "Quavovel/Сервис");
                    // The status label reports that the service is not installed.
                    Assert.Contains("Сервис не установлен", Ui.Find<Label>(page, "statusLabel").Text);
                    // Details shows the log controls, so the port box and Listen button can be
                    // found on the page.
                    Ui.Find<Button>(page, "button_Details").PerformClick();
                    Ui.SetText(page, "textBox_Port", port.ToString());
                    Button listen = Ui.Find<Button>(page, "button_Log_Listen");
                    listen.PerformClick();
                    byte[] line = Encoding.Default.GetBytes("INFO Quavovel started");
                    using (UdpClient sender = new UdpClient())
                        sender.Send(line, line.Length, "127.0.0.1", port);
                    // The 500 ms pump gives the page time to receive the datagram and show it in
                    // its text box.
                    Ui.Pump(500);
                    Assert.Contains("INFO Quavovel started", Ui.Find<RichTextBox>(page, "richTextBox_quavovelLog").Text);
                    listen.PerformClick();
                });
            }
        }
    }
}
