/*
 * Round-trips objects through BinarySerializer and BinaryDeserializer and checks the bytes between
 * them. A Request with a cash collection item and a nested information item, a Response with a
 * reboot item, and a private Note class whose strings each follow their own attributes are
 * serialized through the Serialize helper, read back by type, and compared field by field. The
 * tests also check the leading header bytes, the exact byte count of a Note, and that a zeroed or
 * shortened Response and strings that break their attributes throw. Two calls to
 * UniversalKeyGenerator must give different 20-digit strings.
 */
using System;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.Hatch.Common.KeyGeneration;
using SydeVia.Larus.Plume.Plume101;
using Xunit;

namespace Hatch.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// The OrderId attributes, not declaration order, set the write order: key (OrderId 0)
        /// comes first, which is why the text length lands at byte 8 in the strings test.
        /// </summary>
        private class Note
        {
            [OrderId(1)]
            [LengthType(typeof(byte))]
            [Encoding(EncodingType.WIN_1251)]
            [CanBeNull(false)]
            private string text;

            [OrderId(0)]
            [LengthType(typeof(ushort))]
            [Encoding(EncodingType.Ascii)]
            private string key;

            [OrderId(2)]
            private string comment;

            public Note() { }

            public Note(string key, string text, string comment)
            {
                this.key = key;
                this.text = text;
                this.comment = comment;
            }

            public string Key { get { return key; } }
            public string Text { get { return text; } }
            public string Comment { get { return comment; } }
        }

        /// <summary>
        /// A new serializer is made for each object, and the bytes are taken with ToArray after
        /// Serialize has run.
        /// </summary>
        private static byte[] Serialize(object obj)
        {
            BinarySerializer serializer = new BinarySerializer();
            serializer.Serialize(obj);
            return serializer.ToArray();
        }

        [Fact]
        public void RequestRoundTripsThroughItsHierarchyAndCustomItems()
        {
            DateTime collected = new DateTime(2024, 3, 1, 10, 20, 30);
            Request request = new Request();
            CashCollectionSecutiryRequestItem collection = new CashCollectionSecutiryRequestItem();
            collection.DateTime = collected;
            collection.QuantityDenominations = 12;
            collection.SumCach = 150000;
            request.Add(collection);
            InformationRequestItem information = new InformationRequestItem();
            information.PingTimeOut = 30000;
            information.BillAccepterPercentFilling = 40;
            TerminalEnabledInformationItem enabled = new TerminalEnabledInformationItem();
            enabled.Enabled = true;
            information.Add(enabled);
            // No fields are set on this item; its presence alone is what turns on the StackFull
            // flag that is read back below.
            information.Add(new StackFullInformationItem());
            request.Add(information);

            byte[] bytes = Serialize(request);
            // Little-endian header: version 0x01000100, reserved 0, then the request type flags.
            Assert.Equal(new byte[] { 0x00, 0x01, 0x00, 0x01, 0, 0, 0, 0, 0x21, 0, 0, 0 }, new ArraySegment<byte>(bytes, 0, 12));
            // The deserializer is given the expected type and returns an object, so the result has
            // to be cast.
            Request read = (Request)new BinaryDeserializer(bytes).Deserialize(typeof(Request));

            // The request's type is the OR of its items' flags, so adding both items sets both
            // bits.
            Assert.Equal(RequestType.CashCollectionSecutiry | RequestType.Information, read.RequestType);
            CashCollectionSecutiryRequestItem readCollection = (CashCollectionSecutiryRequestItem)read[0];
            Assert.Equal(collected, readCollection.DateTime);
            Assert.Equal(12, readCollection.QuantityDenominations);
            Assert.Equal(150000u, readCollection.SumCach);
            InformationRequestItem readInformation = (InformationRequestItem)read[1];
            Assert.Equal(30000, readInformation.PingTimeOut);
            Assert.Equal(40, readInformation.BillAccepterPercentFilling);
            Assert.Equal(InformationType.TerminalEnabled | InformationType.StackFull, readInformation.InformationType);
            // IndexOf looks up the item by its flag, so the check does not depend on where
            // TerminalEnabled landed among the information items.
            Assert.True(((TerminalEnabledInformationItem)readInformation[readInformation.IndexOf(InformationType.TerminalEnabled)]).Enabled);
        }

        [Fact]
        public void ResponseOfAnotherVersionOrCutShortIsRefused()
        {
            Response response = new Response();
            RebootResponseItem reboot = new RebootResponseItem();
            reboot.RebootId = Guid.NewGuid();
            response.Add(reboot);
            byte[] bytes = Serialize(response);

            // A clean round trip first shows that the untouched bytes are valid before the broken
            // inputs are tried.
            Response read = (Response)new BinaryDeserializer(bytes).Deserialize(typeof(Response));
            Assert.Equal(reboot.RebootId, ((RebootResponseItem)read[read.IndexOf(ResponseType.Reboot)]).RebootId);

            // A zeroed buffer has 0 in its first four bytes instead of the 0x01000100 version, so
            // this is the other-version case.
            Assert.Throws<DeserializeException>(delegate { new BinaryDeserializer(new byte[bytes.Length - 1]).Deserialize(typeof(Response)); });
            // This copy keeps the real bytes but drops only the last one, which is the cut-short
            // case.
            byte[] cut = new byte[bytes.Length - 1];
            Array.Copy(bytes, cut, cut.Length);
            Assert.Throws<DeserializeException>(delegate { new BinaryDeserializer(cut).Deserialize(typeof(Response)); });
        }

        [Fact]
        public void StringsKeepTheirLengthTypeEncodingAndNullRule()
        {
            // Comment may be null because it has no CanBeNull(false); text is six Cyrillic
            // letters.
            byte[] bytes = Serialize(new Note("12345", "Платеж", null));

            // Marker, ushort length and ASCII key; byte length and one byte a letter in Windows-1251
            // (no marker: it cannot be null); the null comment's marker.
            Assert.Equal(1 + 2 + 5 + 1 + 6 + 1, bytes.Length);
            // Byte 8 is the text's length byte: 1 marker + 2 length bytes + 5 key bytes come
            // before it, and six letters take six Windows-1251 bytes.
            Assert.Equal(6, bytes[8]);
            Note read = (Note)new BinaryDeserializer(bytes).Deserialize(typeof(Note));
            Assert.Equal("12345", read.Key);
            Assert.Equal("Платеж", read.Text);
            Assert.Null(read.Comment);

            // A null text breaks CanBeNull(false) and must fail when writing, not only when
            // reading.
            Assert.Throws<SerializeException>(delegate { Serialize(new Note("1", null, "")); });
            // 256 characters cannot fit the text's one-byte length, whose largest value is 255.
            Assert.Throws<SerializeException>(delegate { Serialize(new Note("1", new string('x', 256), "")); });
        }

        [Fact]
        public void KeysForPaymentsAreFreshDigitStrings()
        {
            // The argument is the number of digits wanted, and the regex checks that the result
            // has exactly 20.
            string first = UniversalKeyGenerator.Instance.GetNewKey(20);
            Assert.Matches(@"^\d{20}$", first);
            Assert.NotEqual(first, UniversalKeyGenerator.Instance.GetNewKey(20));
        }
    }
}
