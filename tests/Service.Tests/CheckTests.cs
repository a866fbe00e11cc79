/*
 * Tests for the service's XML check templates: TagValueReader's text and attribute lookup, and
 * CheckDescriptor, which writes a Check element's lines into a TestCheck, filling ${Name} tokens
 * from a "Name=value;" list.
 */
using System.Xml;
using Quavovel;
using Xunit;

namespace Service.Tests
{
    public class CheckTests
    {
        [Fact]
        public void TagValueReaderTakesTheFirstTextAndRequiresTheAttribute()
        {
            TagValueReader reader = new TagValueReader();

            // Only the element's first direct text node counts; comments, child elements' text and
            // later text are skipped.
            Assert.Equal("first", reader.GetStringValue(Node("<a><!--note--><b>inner</b>first<c/>second</a>")));
            Assert.Equal(string.Empty, reader.GetStringValue(Node("<a><b>inner</b></a>")));
            Assert.Equal("X", reader.GetStringValue(Node("<a assembly=\"X\"/>"), "assembly"));
            Assert.Throws<AttributeNotFoundException>(delegate { reader.GetStringValue(Node("<a/>"), "assembly"); });
        }

        [Fact]
        public void ADescriptorFillsTheTokensOfItsLinesInOrder()
        {
            CheckDescriptor descriptor = new CheckDescriptor(Node(
                "<Check type=\"T\"><Lines>"
                + "<Line fontSize=\"Small\" bold=\"true\" italic=\"false\">${A} and ${A}, ${Missing}.</Line>"
                + "<Line fontSize=\"NoSuchSize\" bold=\"false\" italic=\"false\">dropped</Line>"
                + "<Feed/><Unknown/>"
                + "<TableLine fontSize=\"fonta\" bold=\"false\" italic=\"false\"><Column width=\"4\" alignment=\"Left\">${B}</Column>"
                + "<Column width=\"5\" alignment=\"Center\">x</Column><Column width=\"4\" alignment=\"right\">${B}</Column>"
                + "<Column width=\"2\" alignment=\"Left\">long</Column></TableLine>"
                + "<Barcode type=\"QR\" height=\"50\">${A}</Barcode>"
                + "<Sale quantity=\"${Q}\" price=\"${P}\">${B}</Sale>"
                + "</Lines></Check>"));
            TestCheck check = new TestCheck();

            // The later A=2 wins, ${Missing} becomes empty, and the unknown font size and Unknown
            // element add nothing. The table pads "bb" left in 4, "x" centred in 5 and "bb" right
            // in 4, and shows "long" as "**" in width 2.
            descriptor.GetCheck(check, "A=1;B=bb;A=2;Q=3;P=15;");

            Assert.Equal("T", descriptor.Type);
            Assert.Equal("2 and 2, . [bold]\n\nbb    x    bb**\nQR 2\nbb 3 x 15\n", check.ToString());
            // A root element other than Check is rejected.
            Assert.Throws<IncorrectFormatException>(delegate { new CheckDescriptor(Node("<Report type=\"T\"/>")); });
        }

        private static XmlNode Node(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }
    }
}
