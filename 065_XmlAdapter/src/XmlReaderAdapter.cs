/*
 * Turns XML input into a stream of callbacks. Parse walks the nodes of the source given to the
 * constructor and raises XmlReaderAdapterEvent with each node's type, name and value, followed by
 * one event per attribute. Empty elements get two extra synthesized events so subscribers still
 * see a closing tag. The reader is closed at the end, so Parse runs only once per instance.
 */
using System;
using System.IO;
using System.Xml;

namespace XmlAdapter
{
    /// <summary>
    /// Read-only payload of each event, holding the node's type, name and value as they were when
    /// the event was raised.
    /// </summary>
    public class XmlReaderAdapterEventArgs
    {
        public readonly XmlNodeType nodeType;
        public readonly string nodeName;
        public readonly string nodeValue;

        public XmlReaderAdapterEventArgs(XmlNodeType nodeType, string nodeName, string nodeValue)
        {
            this.nodeType = nodeType;
            this.nodeName = nodeName;
            this.nodeValue = nodeValue;
        }

    }

    public class XmlReaderAdapter
    {
        private XmlTextReader reader;
        public delegate void XmlReaderAdapterEventHandler(XmlReaderAdapterEventArgs args);
        public event XmlReaderAdapterEventHandler XmlReaderAdapterEvent;

        public XmlReaderAdapter(string url)
        {
            reader = new XmlTextReader(url);
        }

        public XmlReaderAdapter(Stream input)
        {
            if (input != null)
                reader = new XmlTextReader(input);
            else
                throw new ArgumentNullException("input");
        }


        public XmlReaderAdapter(TextReader input)
        {
            if (input != null)
                reader = new XmlTextReader(input);
            else
                throw new ArgumentNullException("input");
        }

        /// <summary>
        /// Метод анализирует xml-файл, переданный в конструкторе
        /// </summary>
        public void Parse()
        {
            // The reader is closed only at the end of a parse, so a second call fails here.
            if (reader.ReadState == ReadState.Closed)
                throw new InvalidOperationException("Повторное чтение xml-файла невозможно!");

            // With All, whitespace between tags is also raised as events.
            reader.WhitespaceHandling = WhitespaceHandling.All;
            // With no resolver, external resources such as DTDs are not fetched.
            reader.XmlResolver = null;
            // Moves onto the first node. The loop then reads one node per pass until EOF.
            reader.Read();

            while (!reader.EOF)
            {
                bool isemptyelement = false;
                string nodename = String.Empty;

                // Если данный элемент не содержит данных между открывающим и закрывающим 
                // тегом, то генерируется 3 события
                // например элемент "<элемент/>" 
                if (reader.IsEmptyElement)
                {
                    isemptyelement = true;
                    // The flag and name are saved now because moving to attributes changes
                    // reader.Name, and IsEmptyElement is false on an attribute.
                    nodename = reader.Name;
                }

                if (XmlReaderAdapterEvent != null)
                    // генерируем событие
                    XmlReaderAdapterEvent(new XmlReaderAdapterEventArgs(reader.NodeType, reader.Name, reader.Value));

                //если элемент содержит атрибуты, то генерируем события, подробнее на http://msdn.microsoft.com/ru-ru/library/kuzya09t.aspx 
                if (reader.HasAttributes)
                    while (reader.MoveToNextAttribute())
                        if (XmlReaderAdapterEvent != null)
                            // генерируем событие
                            XmlReaderAdapterEvent(new XmlReaderAdapterEventArgs(reader.NodeType, reader.Name, reader.Value));

                // For <a x="1"/> the order is Element a, Attribute x, blank Whitespace, then
                // EndElement a.
                if (isemptyelement && XmlReaderAdapterEvent != null)
                {
                    XmlReaderAdapterEvent(new XmlReaderAdapterEventArgs(XmlNodeType.Whitespace, String.Empty, String.Empty));
                    XmlReaderAdapterEvent(new XmlReaderAdapterEventArgs(XmlNodeType.EndElement, nodename, String.Empty));
                }

                // Also moves off the last attribute onto the next node.
                reader.Read();
            }

            reader.Close();
        }

    }
}
