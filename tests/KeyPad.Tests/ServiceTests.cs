using System;
using Service.Tests;
using Xunit;

namespace KeyPad.Tests
{
    /// <summary>
    /// The pad's jobs through the service as its host joins it, on the shipped config (the pad on its
    /// stand-in, the bill acceptor on the validator's), the test acting as the front end.
    /// </summary>
    public class ServiceTests
    {
        private static FrontEndClient Connect(ServiceHarness service)
        {
            service.Start();
            FrontEndClient frontEnd = service.ConnectFrontEnd();
            frontEnd.Dispatcher.InterfaceConnected();
            // Resume(True) is the sign that the service is ready to take the front end's calls.
            Assert.True(frontEnd.WaitFor("Resume(True)"));
            return frontEnd;
        }

        [Fact]
        public void TheFrontEndCallsThePadByNameAndGetsItsAnswerAndItsKeys()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                FrontEndClient frontEnd = Connect(service);
                // The "test" call is answered with the pad's version string.
                frontEnd.Dispatcher.CallSimpleDevice("KeyPad", "test");
                Assert.True(frontEnd.WaitFor("SimpleDeviceSuccess(KeyPad,ZT598 stand-in)"));

                service.DeviceInput("KeyPad", "press 3");
                Assert.True(frontEnd.WaitFor("SimpleDeviceSuccess(KeyPad,3)"));
            }
        }

        [Fact]
        public void AnUnknownDeviceNameIsASettingsError()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                FrontEndClient frontEnd = Connect(service);
                // Clearing first means the waits below see only the calls caused by the unknown
                // name.
                frontEnd.Clear();
                frontEnd.Dispatcher.CallSimpleDevice("Scales", "test");
                Assert.True(ServiceHarness.Until(() => Array.Exists(frontEnd.Calls,
                    call => call.StartsWith("SettingsError(Не найдено простое устройство с именем Scales."))));
                Assert.True(frontEnd.WaitFor("Pause(True)"));
                // The unknown name sends no further command to the pad after its acknowledged
                // command 0.
                Assert.DoesNotContain("command 0 status 4\ncommand", service.DeviceOutput("KeyPad"));
            }
        }

        [Fact]
        public void OpeningTheStackerSendsTheCollectMessageToThePad()
        {
            using (ServiceHarness service = new ServiceHarness())
            {
                FrontEndClient frontEnd = Connect(service);
                frontEnd.Dispatcher.BeginSession();
                frontEnd.Dispatcher.EnableBillAcceptor("");
                Assert.True(ServiceHarness.Until(delegate { return service.DeviceOutput("BillValidator").EndsWith("enabled\n"); }));
                service.DeviceInput("BillValidator", "insert 50");
                Assert.True(frontEnd.WaitFor("BillAccepted(50)"));
                frontEnd.Dispatcher.EndSession();
                // Opening the stacker makes the collection, which sends the collect message to the
                // pad; the pad's answer is its version.
                service.DeviceInput("BillValidator", "open");
                Assert.True(frontEnd.WaitFor("SimpleDeviceSuccess(KeyPad,ZT598 stand-in)"));
                // The message carries the collection just made, as its check prints it.
                Assert.Contains("Обработка события устройством 'KeyPad' с параметрами 'Nominal50Count=1;Nominal50Sum=50;", service.Log());
                Assert.Contains("TotalCount=1;TotalSum=50;CollectionNumber=1;AccumulativeTotal=50;CompanyName=", service.Log());
                // Two command 0 exchanges appear on the pad's line.
                Assert.Contains("command 0 status 4\ncommand 0 status 4\n", service.DeviceOutput("KeyPad"));
            }
        }
    }
}
