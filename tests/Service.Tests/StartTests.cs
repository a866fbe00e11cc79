/*
 * Checks how the service starts and stops: every configured adapter assembly is loaded, a killed
 * front end is started again while the key listener is not, and config errors stop the start with
 * their message. It also checks that service commands reach the devices, and that the cash
 * counters survive restarts while a hand-edited counter file stops the start. WithEmptyAdapters
 * gives the other test classes their base config. Children counts this process's key listener
 * processes through /proc, which is why tests must not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

// The services of the tests run one at a time (ServiceHarness), and the tests count their processes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Service.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsEveryAdapterAndKeepsTheFrontEndRunningUntilStop()
        {
            // The shipped config is used here, not WithEmptyAdapters, so every configured adapter
            // slot gets loaded.
            using (ServiceHarness service = new ServiceHarness())
            {
                service.Start();
                foreach (XmlAttribute assembly in service.Config.SelectNodes("configuration/Quavovel/Adapters/*/@assembly"))
                {
                    // The comma after the name stops a short assembly name from matching as the
                    // prefix of a longer one.
                    Assert.Contains("Загрузка сборки: " + assembly.Value + ",", service.Log());
                }

                // The front end and the key listener (both the stand-in here).
                Assert.True(ServiceHarness.Until(delegate { return Children().Count == 2; }));
                // The pids are kept so the restarted process can be told apart from the killed
                // ones.
                List<int> first = Children();
                foreach (int pid in first)
                {
                    Process.GetProcessById(pid).Kill();
                }
                // Only the front end is started again; the service outlives the key listener.
                Assert.True(ServiceHarness.Until(delegate { return Children().Count == 1 && !first.Contains(Children()[0]); }));

                service.Stop();
                Assert.True(ServiceHarness.Until(delegate { return Children().Count == 0; }));
            }
        }

        [Fact]
        public void AConfigErrorStopsTheStartWithItsMessage()
        {
            // Each row holds the config path to set, the node to put there and the message
            // TryStart must return; for a null node the expected message reports the section as
            // missing.
            string[,] cases =
            {
                { "Quavovel", null, "Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел Quavovel." },
                { "Quavovel/Adapters/Printer", null, "Ошибка чтения конфигурационного файла приложения Quavovel. Не найден раздел Printer." },
                { "Quavovel/Adapters/Printer", "<Printer assembly=\"NoSuchPrinter\" />", "Не найден файл сборки NoSuchPrinter." },
                { "Quavovel/Adapters/Switcher", "<Switcher />", "Ошибка чтения имени загружаемой библиотеки." },
            };
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                using (ServiceHarness service = WithEmptyAdapters())
                {
                    service.SetNode(cases[i, 0], cases[i, 1]);
                    Assert.Equal(cases[i, 2], service.TryStart());
                    // Stop is called even after a failed start, and no key listener may be left
                    // running.
                    service.Stop();
                    Assert.Empty(Children());
                }
            }
        }

        [Fact]
        public void ServiceCommandsReachThePrinterAndTheTechnicalServer()
        {
            using (ServiceHarness service = WithEmptyAdapters())
            {
                service.SetNode("Quavovel/Adapters/Printer", "<Printer assembly=\"Service.Tests\" />");
                service.SetNode("Quavovel/Adapters/BillAcceptor", "<BillAcceptor assembly=\"Service.Tests\" />");
                service.Start();

                // Together the three command codes must make the printer print a report and log
                // the door-open and tilt events; the asserts don't tie any one code to any one
                // event.
                service.Command(0x81);
                service.Command(0xA0);
                service.Command(0xA1);

                Assert.Contains("PrintReport", service.DeviceOutput("TestPrinter"));
                Assert.Contains("Зарегистрировано событие открытия двери терминала.", service.Log());
                Assert.Contains("Зарегистрировано событие о наклоне терминала.", service.Log());
            }
        }

        [Fact]
        public void TheCashCountersAreKeptAndAChangedFileStopsTheStart()
        {
            using (ServiceHarness service = WithEmptyAdapters())
            {
                service.SetNode("Quavovel/Adapters/BillAcceptor", "<BillAcceptor assembly=\"Service.Tests\" />");
                string counters = Path.Combine(service.WorkingFolder, "collector.xml");
                // Each run puts in one 100 note and stops. The counter file must then show the
                // running total, 1 after the first run and 2 after the second, so the counters
                // outlive a restart.
                for (int run = 1; run <= 2; run++)
                {
                    service.Start();
                    FrontEndClient frontEnd = service.ConnectFrontEnd();
                    frontEnd.Dispatcher.InterfaceConnected();
                    frontEnd.Dispatcher.BeginSession();
                    frontEnd.Dispatcher.EnableBillAcceptor("");
                    service.Run(Insert100);
                    service.Stop();
                    Assert.Contains("Nominal100=\"" + run + "\"", File.ReadAllText(counters));
                }

                // Editing the count by hand from 2 to 20 makes the next start fail with the
                // message about a broken digital signature in the collection data file.
                File.WriteAllText(counters, File.ReadAllText(counters).Replace("Nominal100=\"2\"", "Nominal100=\"20\""));
                Assert.Equal("Нарушение цифровой подписи в файле инкассационных данных.", service.TryStart());
            }
        }

        /// <summary>A service whose slots hold the empty adapters, whatever the shipped config names.</summary>
        internal static ServiceHarness WithEmptyAdapters()
        {
            // The whole Adapters node is replaced with eight slots; callers then override single
            // slots with SetNode before Start.
            ServiceHarness service = new ServiceHarness();
            service.SetNode("Quavovel/Adapters", "<Adapters><BillAcceptor assembly=\"EmptyBillAcceptor\" /><Printer assembly=\"EmptyPrinter\" />"
                + "<PaymentServer assembly=\"EmptyPaymentServerAdapter\" /><TechnicalServer assembly=\"EmptyTechnicalServerAdapter\" />"
                + "<Connector assembly=\"EmptyConnector\" /><Switcher assembly=\"EmptySwitcher\" /><FrontEnd assembly=\"RennoVex\" />"
                + "<CardAcceptor assembly=\"EmptyCardAcceptor\" /></Adapters>");
            return service;
        }

        private static void Insert100()
        {
            TestBillAcceptor.Current.Insert(100);
        }

        /// <summary>The key listener stand-ins that this test process started.</summary>
        private static List<int> Children()
        {
            string self = Process.GetCurrentProcess().Id.ToString();
            List<int> children = new List<int>();
            foreach (string folder in Directory.GetDirectories("/proc"))
            {
                // A process may exit, or be unreadable, while the folders are walked; such folders
                // are skipped.
                try
                {
                    string stat = File.ReadAllText(Path.Combine(folder, "stat"));
                    // The command name in parentheses may contain spaces or parentheses, so the
                    // text after the last ')' is used. For "1234 (mono) S 999 ..." that gives "S",
                    // "999", so fields[1] is the parent pid.
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    // Only direct children of this process running QuavovelKeyListener.exe are
                    // counted.
                    if (fields[1] == self && File.ReadAllText(Path.Combine(folder, "cmdline")).Contains("QuavovelKeyListener.exe"))
                    {
                        children.Add(int.Parse(Path.GetFileName(folder)));
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return children;
        }
    }
}
