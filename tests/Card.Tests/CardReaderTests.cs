using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using CalvaRix;
using Xunit;

// The reader's state machine and its events are static: one reader at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Card.Tests
{
    /// <summary>
    /// The rules under the card jobs (CardServiceTests): the SolneFen card acceptor as the service
    /// joins it (loaded by name, the first ICardAcceptor, Initialize with its config node), driven
    /// through the SCMetPay stand-in's device files.
    /// </summary>
    public class CardReaderTests
    {
        [Fact]
        public void NoCardInTimeOrNoPinInTimeEndsThePaymentWithAnError()
        {
            using (Reader reader = new Reader(1, 1))
            {
                reader.Acceptor.AcceptCard(10);
                Assert.Equal("CardAcceptorError Истекло время ожидания карты", reader.Next());
                // The error comes before the reader's eject step: the next card goes in after it.
                Thread.Sleep(500);

                reader.Person("insert 4006 1234 100");
                reader.Acceptor.AcceptCard(10);
                Assert.Equal("AutorizationRequest", reader.Next());
                Assert.Equal("CardAcceptorError Ввод ПИН кода отменен пользователем", reader.Next());
                reader.WaitOutput("ejected 4006");
            }
        }

        [Fact]
        public void ThePinGuardStopsOnceThePinIsChecked()
        {
            using (Reader reader = new Reader(5, 2))
            {
                reader.Person("insert 4007 1234 100");
                reader.Acceptor.AcceptCard(10);
                Assert.Equal("AutorizationRequest", reader.Next());
                reader.Person("pin 1234");
                Assert.Equal("CardAccepted", reader.Next());
                // Past the PIN timeout: a guard left running would now stop PIN entry on the reader.
                Thread.Sleep(2500);
                Assert.DoesNotContain("pin stopped", reader.Output());
            }
        }

        [Fact]
        public void ANegativeAmountNoCardForTheBalanceOrAnIncompleteConfigIsRefused()
        {
            using (Reader reader = new Reader(5, 5))
            {
                reader.Acceptor.AcceptCard(-1);
                Assert.Equal("CardAcceptorError Ошибка списания средств", reader.Next());
                reader.Acceptor.GetBalance();
                Assert.Equal("CardAcceptorError Ошибка при работе с картой", reader.Next());
            }
            ICardAcceptor acceptor = Reader.Load("SolneFen");
            XmlDocument config = new XmlDocument();
            config.LoadXml("<CardAcceptor assembly=\"SolneFen\"><PurseNumber>1</PurseNumber></CardAcceptor>");
            Assert.Throws<CardAcceptorInitializationException>(delegate { acceptor.Initialize(config.DocumentElement); });
        }

        /// <summary>
        /// A SolneFen reader in a device folder of its own, with the events it raised in order.
        /// </summary>
        private class Reader : IDisposable
        {
            public readonly ICardAcceptor Acceptor;
            private readonly BlockingCollection<string> events;
            private readonly string folder;

            public Reader(int waitCardTimeout, int authorizationTimeout)
            {
                folder = Path.Combine(Path.GetTempPath(), "card-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                Environment.SetEnvironmentVariable("KIOSK_DEVICES", folder);
                Acceptor = Load("SolneFen");
                events = new BlockingCollection<string>();
                Acceptor.AutorizationRequest += delegate { events.Add("AutorizationRequest"); };
                Acceptor.CardAccepted += delegate { events.Add("CardAccepted"); };
                Acceptor.CardAcceptorError += delegate(string message) { events.Add("CardAcceptorError " + message); };
                XmlDocument config = new XmlDocument();
                config.LoadXml("<CardAcceptor assembly=\"SolneFen\"><PurseNumber>1</PurseNumber>" +
                    "<WaitCardTimeout>" + waitCardTimeout + "</WaitCardTimeout>" +
                    "<AuthorizationTimeout>" + authorizationTimeout + "</AuthorizationTimeout>" +
                    "<CheckCardSamplingTime>100</CheckCardSamplingTime></CardAcceptor>");
                Acceptor.Initialize(config.DocumentElement);
            }

            /// <summary>As the service's DomainEnvironment does: the assembly by name, its first ICardAcceptor.</summary>
            public static ICardAcceptor Load(string assembly)
            {
                foreach (Type type in Assembly.Load(assembly).GetTypes())
                    if (typeof(ICardAcceptor).IsAssignableFrom(type))
                        return (ICardAcceptor)Activator.CreateInstance(type);
                throw new ArgumentException(assembly);
            }

            public void Person(string line)
            {
                File.AppendAllText(Path.Combine(folder, "CardReader.input"), line + "\n");
            }

            public string Next()
            {
                string e;
                Assert.True(events.TryTake(out e, 10000), "no event from the reader");
                return e;
            }

            public string Output()
            {
                string file = Path.Combine(folder, "CardReader.output");
                return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            }

            public void WaitOutput(string line)
            {
                for (int i = 0; i < 100 && !Output().Contains(line); i++)
                    Thread.Sleep(100);
                Assert.Contains(line, Output());
            }

            public void Dispose()
            {
                // Back to the initial state (the card out), where Stop ends the machine's thread.
                Person("remove");
                Thread.Sleep(400);
                ((SydeVia.SolneFen.RalmebexCardReaderDevice)Acceptor).Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
