using System;
using System.Collections;
using System.Xml;
using TelraLio;

namespace CrossBoardSwitcher
{
    /// <summary>
    /// Static helpers that turn configuration XML into typed values; every lookup or conversion
    /// failure surfaces as an exception rather than a default, except a missing attribute, which
    /// reads as an empty string.
    /// </summary>
    class XmlValueReader
    {
        /// <summary>
        /// nodeName is an XPath expression evaluated relative to node, and only the first match is
        /// returned; no match raises SwitcherInitializationException naming the expression, so a
        /// required element is enforced by calling this.
        /// </summary>
        public static XmlNode GetNode(XmlNode node, String nodeName)
        {
            XmlNode nodeRes = null;
            if ((nodeRes = node.SelectSingleNode(nodeName)) == null)
                throw new SwitcherInitializationException("Ошибка конфигурации. Не найден параметр с именем " + nodeName + ".");
            return nodeRes;
        }

        /// <summary>
        /// Returns every match of the XPath expression relative to node; zero matches yields an
        /// empty list, so callers simply loop zero times.
        /// </summary>
        public static XmlNodeList GetNodes(XmlNode node, String nodeName)
        {
            XmlNodeList nodesresl = null;
            if ((nodesresl = node.SelectNodes(nodeName)) == null)
                throw new SwitcherInitializationException("Ошибка конфигурации. Не найден параметр с именем " + nodeName + ".");
            return nodesresl;
        }

        /// <summary>
        /// Concatenates only the direct XmlText children, so comments, child elements, CDATA and
        /// whitespace nodes are skipped; for example, text "12", a comment, then "3" gives "123",
        /// and an empty element gives an empty string.
        /// </summary>
        public static String GetStringValue(XmlNode node)
        {
            if (node == null)
                throw new SwitcherInitializationException("node");

            String resStr = String.Empty;
            foreach (XmlNode cn in node.ChildNodes)
                if (cn is XmlText)
                    resStr += cn.Value;
            return resStr;
        }

        /// <summary>
        /// A missing attribute returns String.Empty instead of throwing, so the typed attribute
        /// getters below fail on conversion rather than on lookup.
        /// </summary>
        public static String GetStringValue(XmlNode node, String attributeName)
        {
            if (node == null)
                throw new SwitcherInitializationException("node");

            XmlAttribute att = (XmlAttribute)node.Attributes.GetNamedItem(attributeName);

            if (att != null)
                return att.Value;

            return String.Empty;
        }

        /// <summary>
        /// Lets the two GetConvertedValue overloads share one try/catch for every target type; each
        /// converter returns a boxed value that the typed getter unboxes.
        /// </summary>
        private delegate object ConvertMethodHandler(String val);

        /// <summary>
        /// Each typed getter pairs a text source (element text or attribute) with a converter; the
        /// cast back from object matches the converter's boxed type, so converter and cast must be
        /// changed together.
        /// </summary>
        public static int GetIntValue(XmlNode node)
        {
            return (int)GetConvertedValue(node, new ConvertMethodHandler(ConvertToInt));
        }

        public static int GetIntValue(XmlNode node, String attributeName)
        {
            return (int)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToInt));
        }

        public static byte GetByteValue(XmlNode node)
        {
            return (byte)GetConvertedValue(node, new ConvertMethodHandler(ConvertToByte));
        }

        public static byte GetByteValue(XmlNode node, String attributeName)
        {
            return (byte)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToByte));
        }

        public static Guid GetGuidValue(XmlNode node)
        {
            return (Guid)GetConvertedValue(node, new ConvertMethodHandler(ConvertToGuid));
        }

        public static Guid GetGuidValue(XmlNode node, String attributeName)
        {
            return (Guid)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToGuid));
        }

        public static bool GetBoolValue(XmlNode node)
        {
            return (bool)GetConvertedValue(node, new ConvertMethodHandler(ConvertToBool));
        }

        public static bool GetBoolValue(XmlNode node, String attributeName)
        {
            return (bool)GetConvertedValue(node, attributeName, new ConvertMethodHandler(ConvertToBool));
        }

        /// <summary>
        /// Any converter failure, including the SwitcherInitializationException it raises, is
        /// rewrapped as a plain Exception naming the element; callers see the specific cause only
        /// through InnerException.
        /// </summary>
        private static object GetConvertedValue(XmlNode node, ConvertMethodHandler convertHadler)
        {
            try
            {
                return convertHadler(GetStringValue(node));
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка преобразования значения параметра " + node.Name, ex);
            }
        }

        /// <summary>
        /// Same wrapping as above, but the message names the attribute rather than the element,
        /// since the attribute name is what identifies the bad value.
        /// </summary>
        private static object GetConvertedValue(XmlNode node, String attributeName, ConvertMethodHandler convertHadler)
        {
            try
            {
                return convertHadler(GetStringValue(node, attributeName));
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка преобразования значения параметра " + attributeName, ex);
            }
        }

        /// <summary>
        /// Empty text, such as a missing attribute, raises FormatException and becomes a format
        /// error; "3000000000" exceeds Int32 and becomes an overflow error.
        /// </summary>
        private static object ConvertToInt(String val)
        {
            try
            {
                return Convert.ToInt32(val);
            }
            catch (OverflowException ex)
            {
                throw new SwitcherInitializationException("Переполнение значения параметра.", ex);
            }
            catch (FormatException exc)
            {
                throw new SwitcherInitializationException("Неправильный формат значения параметра.", exc);
            }
        }

        /// <summary>
        /// Accepts 0 to 255 only: "255" converts, while "256" or "-1" land in the overflow branch.
        /// </summary>
        private static object ConvertToByte(String val)
        {
            try
            {
                return Convert.ToByte(val);
            }
            catch (OverflowException ex)
            {
                throw new SwitcherInitializationException("Переполнение значения параметра.", ex);
            }
            catch (FormatException exc)
            {
                throw new SwitcherInitializationException("Неправильный формат значения параметра.", exc);
            }
        }

        /// <summary>
        /// Text that the Guid constructor cannot parse, including an empty string, becomes a format
        /// error.
        /// </summary>
        private static object ConvertToGuid(String val)
        {
            try
            {
                return new Guid(val);
            }
            catch (Exception ex)
            {
                throw new SwitcherInitializationException("Неправильный формат значения параметра.", ex);
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" (case-insensitive, surrounding
        /// whitespace allowed); "1", "yes" or empty text fail as a format error.
        /// </summary>
        private static object ConvertToBool(String val)
        {
            try
            {
                return Convert.ToBoolean(val);
            }
            catch (Exception ex)
            {
                throw new SwitcherInitializationException("Неправильный формат значения параметра.", ex);
            }
        }
    }
    
    /// <summary>
    /// Reads the port number and relay groups, building two lookup tables that link a device name
    /// to its relay and a relay to its interval.
    /// </summary>
    public class PowerSwitcherConfig
    {
        private static String PortNumberTagName = "ComportNumber";
        private static String ReleTagName = "Rele";
        private static String DeviceTagName = "Device";
        private static String ReleIndexAttributeName = "index";
        private static String ReleIntervalAttributeName = "interval";
        int portNumber;
        /// <summary>
        /// Maps lowercased device text to the relay index string it is listed under.
        /// </summary>
        Hashtable deviceList;
        /// <summary>
        /// Maps relay index string to its interval from the interval attribute.
        /// </summary>
        Hashtable releys;

        public PowerSwitcherConfig()
        {
            deviceList = new Hashtable();
            releys = new Hashtable();
            // Kept only if Load is never called, because Load requires the port element.
            portNumber = 1;
        }

        public void Load(XmlNode baseNode)
        {
            // The port element is mandatory: GetNode throws if it is absent, and non-numeric text
            // fails conversion.
            portNumber = XmlValueReader.GetIntValue(XmlValueReader.GetNode(baseNode, PortNumberTagName));
            XmlNodeList rnodes = XmlValueReader.GetNodes(baseNode, ReleTagName);
            foreach (XmlNode rnode in rnodes)
            {
                // A relay without an index attribute gets the empty string as its key.
                String releIndex = XmlValueReader.GetStringValue(rnode, ReleIndexAttributeName);
                int releInterval = XmlValueReader.GetIntValue(rnode, ReleIntervalAttributeName);
                // Hashtable.Add throws ArgumentException on a duplicate key, so two relays with
                // the same index stop loading; the tables are never cleared, so reloading the same
                // XML into one instance throws the same way.
                releys.Add(releIndex, releInterval);
                XmlNodeList nodes = XmlValueReader.GetNodes(rnode, DeviceTagName);
                foreach (XmlNode dnode in nodes)
                {
                    // Keys are lowercased, so lookups into Devices must lowercase the name too;
                    // for example, index="2" interval="500" with device "Modem" gives
                    // Releys["2"]=500 and Devices["modem"]="2", and the same device listed twice
                    // throws.
                    deviceList.Add(dnode.InnerText.ToLower(), releIndex);
                }
            }
        }

        public int PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                portNumber = value;
            }
        }

        public Hashtable Devices
        {
            get
            {
                return deviceList;
            }
        }

        public Hashtable Releys
        {
            get
            {
                return releys;
            }
        }
    }

    /// <summary>
    /// Loads watchdog settings, reading the detailed elements only when the section is enabled and
    /// otherwise leaving the constructor defaults in place.
    /// </summary>
    public class WatchDogConfig
    {
        private static String EnabledAttributeName = "enabled";
        private static String WaitingTimeTagName = "WaitingTime";
        private static String StartupTimeTagName = "StartupTime";
        private static String AutostartEnabledTagName = "AutostartEnabled";
        private static String ResetModeTagName = "ResetMode";

        private bool autoStartEnabled;
        private bool enabled;
        private int systemLoadTime;
        private int waitingTime;
        private int resetMode;

        public WatchDogConfig()
        {
            autoStartEnabled = false;
            enabled = true;
            systemLoadTime = 300000;
            waitingTime = 60000;
            resetMode = 1;
        }

        public void Load(XmlNode baseNode)
        {
            if (baseNode == null)
                throw new SwitcherInitializationException("Пустой узел конфигурационного файла.");

            // The enabled attribute is effectively required: when it is absent, the empty string
            // fails Boolean conversion and Load throws.
            enabled = XmlValueReader.GetBoolValue(baseNode, EnabledAttributeName);
            if (enabled)
            {
                // With enabled true, AutostartEnabled, WaitingTime and ResetMode are all mandatory
                // child elements.
                autoStartEnabled = XmlValueReader.GetBoolValue(XmlValueReader.GetNode(baseNode, AutostartEnabledTagName));

                // StartupTime is read only when autostart is on; otherwise SystemLoadTime keeps
                // its default of 300000.
                if (autoStartEnabled)
                    systemLoadTime = XmlValueReader.GetIntValue(XmlValueReader.GetNode(baseNode, StartupTimeTagName));

                waitingTime = XmlValueReader.GetIntValue(XmlValueReader.GetNode(baseNode, WaitingTimeTagName));
                // Load calls GetIntValue directly, so the range check in the ResetMode setter is
                // not applied to the loaded value.
                resetMode = XmlValueReader.GetIntValue(XmlValueReader.GetNode(baseNode, ResetModeTagName));
            }
        }

        public bool AutoStartEnabled
        {
            set
            {
                autoStartEnabled = value;
            }

            get
            {
                return autoStartEnabled;
            }
        }

        public bool Enabled
        {
            set
            {
                enabled = value;
            }

            get
            {
                return enabled;
            }
        }

        public int SystemLoadTime
        {
            get
            {
                return systemLoadTime;
            }
            set
            {
                systemLoadTime = value;
            }
        }

        public int WaitingActionTime
        {
            get { return waitingTime; }
            set
            {
                waitingTime = value;
            }
        }

        public int ResetMode
        {
            get
            {
                return resetMode;
            }
            // A value above 2 is stored as 2, and the exception is then raised after that store,
            // so the object keeps 2 even when the caller catches it; values at or below 2 are
            // stored unchanged.
            set
            {
                resetMode = value;
                if (resetMode > 2)
                {
                    resetMode = 2;
                    throw new SwitcherInitializationException("Недопустимое значение параметра resetMode. Допустимые значения 0,1,2");
                }
            }
        }
    }

    /// <summary>
    /// Parameterless, no-result callback type shared within the namespace.
    /// </summary>
    public delegate void VoidFunc();
}
