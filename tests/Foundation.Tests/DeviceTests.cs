/*
 * Checks the device descriptor and the empty devices directly, with no service running. It covers
 * the descriptor's name for each known device kind, its refusal of an unknown IDevice, and how it
 * passes on a device's reset request with itself as the sender. It also checks which checks the
 * empty printer will print. The nested classes supply an unknown device, a check the printer did
 * not create, and a printer that can raise its reset request on demand.
 */
using System;
using System.Collections.Generic;
using EldeLia;
using QuavovelDeviceInterface;
using TorraNor;
using Xunit;

namespace Foundation.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void DescriptorNamesEachKindOfDeviceAndSetsItsType()
        {
            EmptyPrinter.EmptyPrinterClass printer = new EmptyPrinter.EmptyPrinterClass();
            EmptyConnector.EmptyConnector connector = new EmptyConnector.EmptyConnector();
            EmptyBillAcceptor.EmptyBillAcceptor billAcceptor = new EmptyBillAcceptor.EmptyBillAcceptor();
            EmptyCardAcceptor.CardAcceptor cardAcceptor = new EmptyCardAcceptor.CardAcceptor();

            Assert.Equal("Printer", new DeviceDescriptor(printer).Name);
            Assert.Equal("BillAcceptor", new DeviceDescriptor(billAcceptor).Name);
            Assert.Equal("CardAcceptor", new DeviceDescriptor(cardAcceptor).Name);
            Assert.Equal("Connector", new DeviceDescriptor(connector).Name);
            Assert.Equal(DeviceType.SubOrdinary, printer.Type);
            Assert.Equal(DeviceType.Connector, connector.Type);
            // The classes the core allows and denies reach the registered devices.
            Assert.Equal(DeviceType.All, printer.Type);
            Assert.Equal(DeviceType.BillAcceptor, billAcceptor.Type);
            Assert.Equal(DeviceType.PaymentServer, connector.Type);
        }

        [Fact]
        public void DescriptorRefusesAnUnknownDeviceAndRelaysResetRequestsAsItself()
        {
            // StrangeDevice implements IDevice but is none of the known kinds, so the descriptor
            // constructor throws ArgumentException.
            Assert.Throws<ArgumentException>(delegate { new DeviceDescriptor(new StrangeDevice()); });

            ResettingPrinter printer = new ResettingPrinter();
            DeviceDescriptor descriptor = new DeviceDescriptor(printer);
            List<IDevice> senders = new List<IDevice>();
            // The handler records which device is reported as the sender.
            descriptor.OnResetRequest += delegate(IDevice sender) { senders.Add(sender); };

            printer.AskReset();

            // The sender is the descriptor, not the printer, so listeners see the wrapping
            // descriptor in place of the device itself.
            Assert.Equal(new IDevice[] { descriptor }, senders);
        }

        [Fact]
        public void EmptyPrinterRefusesANullOrForeignCheck()
        {
            EmptyPrinter.EmptyPrinterClass printer = new EmptyPrinter.EmptyPrinterClass();
            int printed = 0;
            printer.Printed += delegate { printed++; };

            // Neither a null check nor a check of another ICheck class reaches Printed. Only a
            // check made by CreateCheck is printed and counted.
            Assert.Throws<ArgumentNullException>(delegate { printer.Print(null); });
            Assert.Throws<ArgumentOutOfRangeException>(delegate { printer.Print(new ForeignCheck()); });
            Assert.Equal(0, printed);

            printer.Print(printer.CreateCheck());
            Assert.Equal(1, printed);
        }

        /// <summary>
        /// An ICheck that the printer did not make, used to trigger the out-of-range refusal.
        /// </summary>
        private class ForeignCheck : ICheck
        {
            public void AddTextLine(string text, Font font) { }
            public void AddFeedLine() { }
            public void AddFeedLine(int height) { }
            public void AddBarcodeLine(string text, BarcodeType type, int height) { }
            public void AddSale(SaleInformation sale) { }
            public void AddImageLine(System.Drawing.Bitmap bitmap) { }
        }

        private class StrangeDevice : IDevice
        {
            public event QuavovelDeviceNotificationHandler OnResetRequest;
            public event QuavovelDeviceNotificationHandler OnSystemRebootRequest;
            public DeviceType Type { get; set; }
            public void Initialize(System.Xml.XmlNode node) { }
            public void PowerUp() { }
        }

        /// <summary>
        /// Listing IDevice again makes the explicit OnResetRequest here replace the one inherited
        /// from EmptyPrinterClass, so the descriptor's subscription lands in reset.
        /// </summary>
        private class ResettingPrinter : EmptyPrinter.EmptyPrinterClass, IDevice
        {
            private QuavovelDeviceNotificationHandler reset;

            event QuavovelDeviceNotificationHandler IDevice.OnResetRequest
            {
                add { reset += value; }
                remove { reset -= value; }
            }

            /// <summary>
            /// Raises the event with itself as the sender. reset is invoked directly, so a handler
            /// must be subscribed first, as the descriptor is in the test.
            /// </summary>
            public void AskReset()
            {
                reset(this);
            }
        }
    }
}
