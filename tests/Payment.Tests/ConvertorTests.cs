/*
 * Checks the customizable and mobile payment convertors. Each turns a front end's
 * semicolon-separated text into an IRequest, whose content is the message's bytes from the binary
 * serializer and whose Synchronous flag is set for checks, and turns a byte reply back into text
 * as the key and state name. Tests read a request's leading bytes directly, then deserialize the
 * whole message to confirm its fields. Replies are built by serializing a response and wrapping it
 * in Reply. Unparsable text and malformed or non-byte replies end in ConversionException.
 */
using System;
using System.Text;
using PriveRix;
using SydeVia.CustomizablePayment.Messages;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.MobilePayment.Messages;
using Xunit;
using CustomizableConvertor = SydeVia.CustomizablePayment.RequestConvertor.Convertor;
using CustomizableState = SydeVia.CustomizablePayment.State.PaymentState;
using MobileConvertor = SydeVia.MobilePayment.RequestConvertor.Convertor;
using MobileState = SydeVia.MobilePayment.State.PaymentState;

namespace Payment.Tests
{
    /// <summary>The convertors' requests and replies, as the bytes of their messages through the serializer (052).</summary>
    public class ConvertorTests
    {
        /// <summary>
        /// A 20-character key; its length shows up as the byte 20 in front of the key in the
        /// encoded checks.
        /// </summary>
        private const string Key = "12345678901234567890";

        /// <summary>
        /// Minimal IReply that hands back any object as its content, so tests can feed a convertor
        /// either bytes or a string.
        /// </summary>
        private class Reply : IReply
        {
            public Reply(object content) { Content = content; }
            public object Content { get; private set; }
        }

        private static byte[] Serialize(object message)
        {
            BinarySerializer serializer = new BinarySerializer();
            serializer.Serialize(message);
            return serializer.ToArray();
        }

        [Fact]
        public void ACustomizablePaymentCarriesItsSumsProviderKeyAndTheOtherPairsInWindows1251()
        {
            IRequest request = new CustomizableConvertor().Convert("type=pay;net_sum=12.50;gross_sum=12.75;provider=2;key=" + Key + ";account=123;note=Оплата");

            Assert.False(request.Synchronous);
            byte[] bytes = (byte[])request.Content;
            string content = "account=123;note=Оплата";
            // Type 4, operation 0, the net and gross sums in hundredths (Int32), then the provider, the content (one byte a letter) and the key.
            Assert.Equal(new byte[] { 4, 0, 0xE2, 0x04, 0, 0, 0xFB, 0x04, 0, 0, 1, (byte)'2', (byte)content.Length, 0 }, new ArraySegment<byte>(bytes, 0, 14));
            // Worked numbers: 0x04E2 is 1250 and 0x04FB is 1275 hundredths, that is 12.50 and
            // 12.75. The size is 14 header bytes, 23 bytes for 'account=123;note=Оплата', one key
            // length byte and 20 key bytes, 58 in all. Type, sums, provider and key are taken out
            // of the content, and only the other pairs remain.
            Assert.Equal(14 + content.Length + 1 + 20, bytes.Length);
            CreatePaymentRequest payment = (CreatePaymentRequest)new BinaryDeserializer(bytes).Deserialize(typeof(CreatePaymentRequest));
            Assert.Equal(12.50m, payment.NetSum);
            Assert.Equal(12.75m, payment.GrossSum);
            Assert.Equal(content, payment.Content);
            Assert.Equal(Key, payment.Key);
        }

        [Fact]
        public void ACustomizableCheckIsSynchronousAndItsReplyIsTheKeyAndStateName()
        {
            CustomizableConvertor convertor = new CustomizableConvertor();
            IRequest request = convertor.Convert("type=check;key=" + Key);

            // A check is answered at once, so it is synchronous; its bytes start with type 4,
            // operation 1 and the key length 20.
            Assert.True(request.Synchronous);
            Assert.Equal(new byte[] { 4, 1, 20 }, new ArraySegment<byte>((byte[])request.Content, 0, 3));
            Assert.Equal(Key, ((CheckPaymentRequest)new BinaryDeserializer((byte[])request.Content).Deserialize(typeof(CheckPaymentRequest))).Key);
            // A serialized Response with state CANCELLED converts to key=...;state=CANCELLED, with
            // the state written by its enum name.
            Assert.Equal("key=" + Key + ";state=CANCELLED", convertor.Convert(new Reply(Serialize(new Response(Key, CustomizableState.CANCELLED)))));
        }

        [Fact]
        public void CustomizableRequestsAndRepliesThatCannotBeConvertedAreConversionErrors()
        {
            CustomizableConvertor convertor = new CustomizableConvertor();
            // Each text fails for its own reason: no semicolon between pairs, a check without a
            // key, a payment without a provider, a provider of 'a-b', and a 1020-character note.
            foreach (string text in new[]
            {
                "type=check key=" + Key,
                "type=check",
                "type=pay;net_sum=1.00;gross_sum=1.00;key=" + Key,
                "type=pay;net_sum=1.00;gross_sum=1.00;provider=a-b;key=" + Key,
                "type=pay;net_sum=1.00;gross_sum=1.00;provider=2;key=" + Key + ";note=" + new string('x', 1020),
            })
            {
                Assert.Throws<ConversionException>(delegate { convertor.Convert(text); });
            }
            // A reply whose bytes stop one byte into the 20-byte key is refused, as is a reply
            // whose content is text rather than bytes.
            Assert.Throws<ConversionException>(delegate { convertor.Convert(new Reply(new byte[] { 4, 2, 20, 1 })); });
            Assert.Throws<ConversionException>(delegate { convertor.Convert(new Reply("key=1;state=0")); });
        }

        [Fact]
        public void AMobilePaymentNeedsAllItsFieldsElseItIsACheckOfTheKey()
        {
            MobileConvertor convertor = new MobileConvertor();
            IRequest payment = convertor.Convert("provider=1;phone_number=9161234567;gross_sum=150.00;net_sum=149.99;key=" + Key + ";");
            // Without phone_number the same text is not a payment: the sums are ignored and it
            // becomes a check of the key.
            IRequest check = convertor.Convert("provider=1;gross_sum=150.00;net_sum=149.99;key=" + Key + ";");

            Assert.False(payment.Synchronous);
            // Type 1, operation 3, version 0, then the net and gross sums in kopecks (UInt32).
            Assert.Equal(new byte[] { 1, 3, 0, 0x97, 0x3A, 0, 0, 0x98, 0x3A, 0, 0 }, new ArraySegment<byte>((byte[])payment.Content, 0, 11));
            // Worked sums: 149.99 is 14999 kopecks (0x3A97) and 150.00 is 15000 (0x3A98),
            // little-endian, with net before gross.
            CreatePaymentMessage message = (CreatePaymentMessage)new BinaryDeserializer((byte[])payment.Content).Deserialize(typeof(CreatePaymentMessage));
            Assert.Equal("9161234567", message.PhoneNumber);
            Assert.Equal("1", message.ServiceProvider);
            Assert.Equal(Key, message.Key);
            Assert.True(check.Synchronous);
            // The check carries type 1, operation 4, version 0 and the key length 20 ahead of the
            // key.
            Assert.Equal(new byte[] { 1, 4, 0, 20 }, new ArraySegment<byte>((byte[])check.Content, 0, 4));
            Assert.Equal(Key, ((CheckPaymentMessage)new BinaryDeserializer((byte[])check.Content).Deserialize(typeof(CheckPaymentMessage))).Key);
        }

        [Fact]
        public void AMobileReplyIsTheKeyAndStateNameAndOnlyBytesConvert()
        {
            MobileConvertor convertor = new MobileConvertor();

            Assert.Equal("key=" + Key + ";state=Succeeded", convertor.Convert(new Reply(Serialize(new ResponseMessage(Key, MobileState.Succeeded)))));
            // Bytes without the mobile header, a text reply, and a check with a four-character key
            // all fail to convert.
            Assert.Throws<ConversionException>(delegate { convertor.Convert(new Reply(new byte[] { 20, 1 })); });
            Assert.Throws<ConversionException>(delegate { convertor.Convert(new Reply("key=1")); });
            Assert.Throws<ConversionException>(delegate { convertor.Convert("provider=1;key=1234;"); });
        }
    }
}
