/*
 * Feeds a small XML string to XmlReaderAdapter and records each node it reports. An attribute
 * comes as its own event after its element, the self-closing b yields element, whitespace and end
 * element, and a second Parse is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using XmlAdapter;
using Xunit;

namespace Foundation.Tests
{
    public class XmlReaderAdapterTests
    {
        [Fact]
        public void ReportsElementsAttributesAndAnEmptyElementAsThreeEventsAndParsesOnce()
        {
            XmlReaderAdapter adapter = new XmlReaderAdapter(new StringReader("<a x=\"1\"><b/></a>"));
            List<string> events = new List<string>();
            adapter.XmlReaderAdapterEvent += delegate(XmlReaderAdapterEventArgs e)
            {
                events.Add(e.nodeType + ":" + e.nodeName + "=" + e.nodeValue);
            };

            adapter.Parse();

            Assert.Equal(new[]
            {
                "Element:a=", "Attribute:x=1",
                "Element:b=", "Whitespace:=", "EndElement:b=",
                "EndElement:a="
            }, events);
            Assert.Throws<InvalidOperationException>(delegate { adapter.Parse(); });
        }
    }
}
