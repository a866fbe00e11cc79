/*
 * Tests actions and events through the recording transport, using one interface whose handlers
 * send every command the transport logs. Clicking "sl_go" runs them all, and "sl_card" runs a bad
 * AcceptCard. Other handlers copy system variables, which the service events set, into sl_sum and
 * sl_log so that the tests can read them.
 */
using System;
using Pinicola.Activity;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The commands that actions send to the service and the service's events, through the
    /// transport that the configuration names.
    /// </summary>
    [Collection("Front end")]
    public class ServiceLinkTests
    {
        /// <summary>
        /// ${name} tokens in attribute values are replaced with the variable's current value when
        /// the action runs.
        /// </summary>
        private const string Interface = @"<Interface firstScreen='sl_screen' width='100' height='100'>
            <Variable name='sl_sum' type='int' initialValue='0' />
            <Variable name='sl_log' type='string' initialValue='' />
            <Variable name='sl_amount' type='string' initialValue='25' />
            <Screen name='sl_screen'>
              <Button name='sl_go' x='0' y='0' width='10' height='10'><ClickEvent name='sl_click' /></Button>
              <Button name='sl_card' x='20' y='0' width='10' height='10'><ClickEvent name='sl_cardClick' /></Button>
            </Screen>
            <EventHandlers>
              <Handler name='sl_commands' event='sl_click'>
                <BeginSession />
                <EnableBillAcceptor forbiddenNominals='5000' />
                <Request type='sl_type' parameters='sum=${sl_amount};' successEvent='sl_done' failureEvent='sl_failed' />
                <CallSimpleDevice name='sl_device' parameters='ping' successEvent='sl_deviceOk' failureEvent='sl_deviceFailed' />
                <AcceptCard value='${sl_amount}' />
                <ChargeCard value='${sl_amount}' />
                <PrintCheck type='Payment' parameters='Sum=${sl_amount};' />
                <DisableBillAcceptor />
                <EndSession />
              </Handler>
              <Handler name='sl_badCard' event='sl_cardClick'><AcceptCard value='much' /></Handler>
              <Handler name='sl_note' event='sys_BillAccepted'><Add variable='sl_sum' value='${sys_BillNominal}' /></Handler>
              <Handler name='sl_pause' event='sys_Pause'><Set variable='sl_log' value='paused ${sys_PrinterAvailable}' /></Handler>
              <Handler name='sl_reply' event='sl_done'><Set variable='sl_log' value='${sys_RequestType}: ${sys_RequestResponse}' /></Handler>
              <Handler name='sl_device' event='sl_deviceFailed'><Set variable='sl_log' value='${sys_SimpleDeviceName} failed: ${sys_SimpleDeviceResponse}' /></Handler>
              <Handler name='sl_balance' event='sys_CardValueResponse'><Set variable='sl_log' value='${sys_CardId} ${sys_CardBalance}' /></Handler>
            </EventHandlers>
          </Interface>";

        /// <summary>
        /// Static because xUnit creates a new instance for each test; this parses the shared
        /// interface only once.
        /// </summary>
        private static bool parsed;

        public ServiceLinkTests()
        {
            if (!parsed)
                Front.Parse(Interface);
            parsed = true;
        }

        [Fact]
        public void ActionsSendTheirCommandsWithTheTokensReplaced()
        {
            Front.Transport.Commands.Clear();
            Front.Click("sl_screen", 5, 5);
            // Every ${sl_amount} becomes 25, and the commands appear in the order the handler
            // lists them.
            Assert.Equal(new string[] {
                "BeginSession", "EnableBillAcceptor 5000", "CreateRequest sl_type sum=25;", "CallSimpleDevice sl_device ping",
                "AcceptCard 25", "ChargeCard 25", "PrintCheck Payment Sum=25;", "DisableBillAcceptor", "EndSession" },
                Front.Transport.Commands.ToArray());

            // (25, 5) falls inside sl_card at x 20 to 30; its AcceptCard value "much" is not a
            // number, so running the action throws ExecutionException.
            Assert.Throws<ExecutionException>(delegate { Front.Click("sl_screen", 25, 5); });
        }

        [Fact]
        public void ServiceEventsSetTheirSystemVariablesAndFireTheirEvents()
        {
            Front.Transport.RaiseBillAccepted(100);
            Front.Transport.RaiseBillAccepted(500);
            // sys_BillNominal holds the last bill, 500, while the handler adds every bill: 100 +
            // 500 gives 600 from a start of 0.
            Assert.Equal("500", Front.Value("sys_BillNominal"));
            Assert.Equal("600", Front.Value("sl_sum"));

            Front.Transport.RaisePause(false);
            // A printer-available value of false is written into the variable as 0.
            Assert.Equal("paused 0", Front.Value("sl_log"));

            // The reply sets sys_CardId and sys_CardBalance and fires sys_CardValueResponse.
            Front.Transport.RaiseCardResultResponse("card7", 340);
            Assert.Equal("card7 340", Front.Value("sl_log"));
        }

        [Fact]
        public void RepliesFireTheEventsThatTheirCallNamedAndAnUnknownReplyIsRefused()
        {
            // The click sends the Request and the CallSimpleDevice first, so their success and
            // failure events are named before the replies arrive.
            Front.Click("sl_screen", 5, 5);
            Front.Transport.RaiseRequestCompleted("sl_type", "paid");
            Assert.Equal("sl_type: paid", Front.Value("sl_log"));

            Front.Transport.RaiseSimpleDeviceFailure("sl_device", "no answer");
            Assert.Equal("sl_device failed: no answer", Front.Value("sl_log"));

            // A reply to a request type that no call named is refused with ArgumentException.
            Assert.Throws<ArgumentException>(delegate { Front.Transport.RaiseRequestCompleted("sl_unknown", "x"); });
        }
    }
}
