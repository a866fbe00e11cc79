/*
 * Drives the card jobs end to end: each test starts the service through Session, feeds card reader
 * commands with DeviceInput, sends front-end requests through the dispatcher, waits for the
 * matching callbacks and then checks the reader's output text. An insert command carries the card
 * number, the PIN and, optionally, a balance. Without a balance the reader reuses the one it
 * already holds for that card, which the second and third tests rely on.
 */
using System;
using Service.Tests;
using Xunit;

namespace Card.Tests
{
    /// <summary>
    /// The card jobs from the service's start, as the front end asks for them through remoting, with
    /// the card reader of the shipped config (SolneFen on the SCMetPay stand-in) or the empty acceptor.
    /// </summary>
    public class CardServiceTests
    {
        [Fact]
        public void PayingByCardDebitsItAfterThePin()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                // Session leaves the call list cleared, so every WaitFor below can only match
                // calls made during this card job.
                FrontEndClient frontEnd = Session(service);
                // The card goes in before AcceptCard. Here 4000 is the card number, 1234 the PIN
                // and 500 the balance, as the debit line at the end confirms.
                service.DeviceInput("CardReader", "insert 4000 1234 500");
                frontEnd.Dispatcher.AcceptCard(120);
                Assert.True(frontEnd.WaitFor("CardAuthorizationRequest()"));
                // The PIN is typed only after the front end has seen the authorization request;
                // the acceptance and the debit follow from it.
                service.DeviceInput("CardReader", "pin 1234");
                Assert.True(frontEnd.WaitFor("CardAccepted(,)"));
                // Until keeps polling the reader output until the eject line appears, so the check
                // does not run ahead of the reader.
                Assert.True(ServiceHarness.Until(() => service.DeviceOutput("CardReader").Contains("ejected 4000")));
                // Taking 120 from the starting 500 leaves a balance of 380.
                Assert.Contains("debited 4000 120 balance 380", service.DeviceOutput("CardReader"));
            }
        }

        [Fact]
        public void ToppingUpACardGivesTheNewBalanceWhichTheCardKeeps()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                FrontEndClient frontEnd = Session(service);
                service.DeviceInput("CardReader", "insert 4001 1111 300");
                // Card 4001 starts with 300, so the top-up of 100 gives 400. That figure is
                // reported both to the front end and in the reader's credited line.
                frontEnd.Dispatcher.ChargeCard(100);
                Assert.True(frontEnd.WaitFor("CardAuthorizationRequest()"));
                service.DeviceInput("CardReader", "pin 1111");
                Assert.True(frontEnd.WaitFor("CardCharged(,)"));
                Assert.True(frontEnd.WaitFor("CardValueResponse(,400)"));
                Assert.Contains("credited 4001 100 balance 400", service.DeviceOutput("CardReader"));
                Assert.True(ServiceHarness.Until(() => service.DeviceOutput("CardReader").Contains("ejected 4001")));

                // The same card again, its balance left out: the reader knows it; then it is given back.
                frontEnd.Clear();
                // The Clear above drops the earlier CardValueResponse(,400), so the wait below can
                // only match the answer to GetBalance.
                service.DeviceInput("CardReader", "insert 4001 1111");
                frontEnd.Dispatcher.GetBalance();
                Assert.True(frontEnd.WaitFor("CardValueResponse(,400)"));
                frontEnd.Dispatcher.EjectCard();
                // EndsWith checks that this second eject is the latest reader output, not the
                // first one seen earlier in the text.
                Assert.True(ServiceHarness.Until(() => service.DeviceOutput("CardReader").EndsWith("ejected 4001\n")));
            }
        }

        [Fact]
        public void AWrongPinACardRemovedAndTooLittleMoneyReachTheFrontEndAsErrors()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                FrontEndClient frontEnd = Session(service);
                // The card has a balance of 100 and PIN 1234. The PIN 4321 fails, the front end
                // gets the error text and the card is ejected.
                service.DeviceInput("CardReader", "insert 4002 1234 100");
                frontEnd.Dispatcher.AcceptCard(50);
                Assert.True(frontEnd.WaitFor("CardAuthorizationRequest()"));
                service.DeviceInput("CardReader", "pin 4321");
                Assert.True(frontEnd.WaitFor("CardAcceptorError(ПИН введен неверно)"));
                Assert.True(ServiceHarness.Until(() => service.DeviceOutput("CardReader").Contains("ejected 4002")));

                // Clearing before each attempt keeps an earlier CardAuthorizationRequest() from
                // satisfying the next wait.
                frontEnd.Clear();
                // The insert has no balance, so the reader keeps 100 for card 4002.
                service.DeviceInput("CardReader", "insert 4002 1234");
                frontEnd.Dispatcher.AcceptCard(50);
                Assert.True(frontEnd.WaitFor("CardAuthorizationRequest()"));
                service.DeviceInput("CardReader", "remove");
                // The exact error text for a removed card is not fixed here, so the raw call list
                // is polled for the CardAcceptorError prefix.
                Assert.True(ServiceHarness.Until(() => Array.Exists(frontEnd.Calls, call => call.StartsWith("CardAcceptorError("))));

                frontEnd.Clear();
                service.DeviceInput("CardReader", "insert 4002 1234");
                // 150 exceeds the kept balance of 100, so the debit fails with an error.
                frontEnd.Dispatcher.AcceptCard(150);
                Assert.True(frontEnd.WaitFor("CardAuthorizationRequest()"));
                service.DeviceInput("CardReader", "pin 1234");
                Assert.True(frontEnd.WaitFor("CardAcceptorError(Ошибка при списании средств)"));
                // This scans the whole reader output, so it covers all three attempts: none of
                // them debited the card.
                Assert.DoesNotContain("debited", service.DeviceOutput("CardReader"));
            }
        }

        [Fact]
        public void TheEmptyAcceptorAnswersAPaymentWithNoDevice()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                // The node is replaced before Session starts the service, so the empty acceptor is
                // the one that gets loaded.
                service.SetNode("Quavovel/Adapters/CardAcceptor", "<CardAcceptor assembly=\"EmptyCardAcceptor\" />");
                FrontEndClient frontEnd = Session(service);
                frontEnd.Dispatcher.GetBalance();
                frontEnd.Dispatcher.ChargeCard(10);
                frontEnd.Dispatcher.AcceptCard(10);
                Assert.True(frontEnd.WaitFor("CardAcceptorError(Ошибка чтения карты. Отсутствует устройство)"));
                // Of the three requests, exactly one call reaches the front end: the error awaited
                // above.
                Assert.Equal(new[] { "CardAcceptorError(Ошибка чтения карты. Отсутствует устройство)" }, frontEnd.Calls);
            }
        }

        /// <summary>The service started, the front end connected and a customer's session begun.</summary>
        private static FrontEndClient Session(ServiceHarness service)
        {
            service.Start();
            FrontEndClient frontEnd = service.ConnectFrontEnd();
            // Resume(True) is awaited before BeginSession, so the session begins on a resumed
            // terminal. Clear then drops these start-up calls.
            frontEnd.Dispatcher.InterfaceConnected();
            Assert.True(frontEnd.WaitFor("Resume(True)"));
            frontEnd.Dispatcher.BeginSession();
            frontEnd.Clear();
            return frontEnd;
        }
    }
}
