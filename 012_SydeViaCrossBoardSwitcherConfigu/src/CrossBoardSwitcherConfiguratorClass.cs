/*
 * Describes a switcher configuration as XML: the constructor registers option paths with
 * validation patterns, and the nested Rele class wraps each Rele element under configurationNode
 * together with an in-memory list of device names. The indexer is the get-or-create entry point,
 * and AddRele registers Rele elements that already exist. Device edits change only the in-memory
 * lists; they reach the XML when HarvestRelePresentation rewrites every registered relay's Device
 * children.
 */
using System;
using SydeVia.Xenus.Configuration;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace SydeVia.CrossBoardSwitcherConfigurator
{
    public class CrossBoardSwitcherConfiguratorClass : Configurator
    {
        protected ArrayList reles = new ArrayList();

        public static readonly string assemblyName = "CrossBoardSwitcher";

        public static readonly string  ReleNodeName = "Rele";
        /// <summary>
        /// CreateRele and AddRele reject any index outside this set, so the indexer throws for
        /// other names.
        /// </summary>
        public static readonly string[] ReleIndexes = new string[]
        {"B", "C", "D", "E", "audio", "monitor1", "monitor2", "printer"};
        
        public CrossBoardSwitcherConfiguratorClass(XmlNode configurationNode)
            : base(configurationNode)
        {
            // The assembly value must contain the adapter assembly's simple name.
            AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
            AddOption("available", "//@available", ".*", false);
            // Accepts one or more digits only, so "3" passes and "" or "COM3" fails.
            AddOption("ComportNumber", "ComportNumber", "^\\d+$");
            AddOption("WatchDog", "WatchDog", ".*", false);
            AddOption("WatchDog.enabled", "WatchDog//@enabled", ".*", false);
            AddOption("WatchDog/WaitingTime", "WatchDog/WaitingTime", "^\\d+$");
            AddOption("WatchDog/StartupTime", "WatchDog/StartupTime", "^\\d+$");
            AddOption("WatchDog/AutostartEnabled", "WatchDog/AutostartEnabled", ".*");
            // Allows zero to two digits: "" and "15" match, while "100" does not.
            AddOption("WatchDog/ResetMode", "WatchDog/ResetMode", "^\\d{0,2}$");
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison, so "B" is allowed but "b" is not.
        /// </summary>
        public bool IsAllowedIndex(string indexName)
        {
            foreach (string newIndexName in ReleIndexes)
            {
                if (newIndexName == indexName)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Device names are read from the XML once, in the constructor; later edits stay in the
        /// devices list until HarvestPresentation writes them back.
        /// </summary>
        public class Rele
        {
            protected ArrayList devices = new ArrayList();
            

            private XmlNode releNode = null;
            public static readonly string IndexAttributeName = "index";
            public static readonly string IntervalAttributeName = "interval";
            public static readonly string DeviceNodeName = "Device";
            
            public Rele(XmlNode releNode)
            {
                if (releNode == null)
                    throw new ArgumentException("Не задан обязательный аргумент: releNode");
                this.releNode = releNode;
                GetDevicesFromNode();
            }

            public void Release()
            {
                // Detaches the element from its parent and so requires a non-null ParentNode; the
                // Rele object stays in the owner's reles list.
                releNode.ParentNode.RemoveChild(releNode);
            }

            public string Index
            {
                get
                {
                    // The cast requires the wrapped node to be an XmlElement; any other node type
                    // throws InvalidCastException.
                    return ((XmlElement)releNode).GetAttribute(IndexAttributeName).ToString();
                }
            }

            public int Interval
            {
                get
                {
                    // A missing attribute reads as 0, while a present but non-numeric value makes
                    // int.Parse throw FormatException.
                    if (releNode.Attributes[IntervalAttributeName] == null)
                        return 0;
                    return int.Parse(((XmlElement)releNode).GetAttribute(IntervalAttributeName).ToString());
                }
                set
                {
                    ((XmlElement)releNode).SetAttribute(IntervalAttributeName, value.ToString());
                }
            }

            private void GetDevicesFromNode()
            {
                devices.Clear();
                // A bare element name selects only direct Device children of this Rele node.
                XmlNodeList nodeList = releNode.SelectNodes(DeviceNodeName);
                foreach (XmlNode devNode in nodeList)
                {
                    devices.Add(devNode.InnerText);
                }
            }
            
            public void HarvestPresentation()
            {
                //решаем проблему с дублированием списка в случае повторных вычислений
                XmlNodeList nodeList = releNode.SelectNodes(DeviceNodeName);
                ArrayList oldNodes = new ArrayList();
                foreach (XmlNode oldNode in nodeList)
                {
                    oldNodes.Add(oldNode);
                }
                // SelectNodes returns an XmlNodeList. Its nodes are collected first, and the loop then
                // removes each collected node from releNode.
                foreach (XmlNode devNode in oldNodes)
                {
                    releNode.RemoveChild(devNode);
                }
                
                // Because the old Device elements were removed first, repeated calls leave exactly
                // one element per list entry, appended after the node's other children in list
                // order.
                foreach(string deviceName in devices)
                {
                    XmlElement deviceNode = releNode.OwnerDocument.CreateElement(DeviceNodeName);
                    releNode.AppendChild(deviceNode);
                    deviceNode.InnerText = deviceName;
                }
            }


            /// <summary>
            /// Returns the live list, so changes a caller makes are written out by the next
            /// HarvestPresentation.
            /// </summary>
            public ArrayList Devices
            {
                get
                {
                    return devices;
                }
            }

            public void AddDevice(string deviceName)
            {
                devices.Add(deviceName);
            }

            public void RemoveDevice(string deviceName)
            {
                // Removes only the first match; an absent name gives IndexOf -1, and RemoveAt(-1)
                // throws ArgumentOutOfRangeException.
                devices.RemoveAt(devices.IndexOf(deviceName));
            }
            
            public void RenameDevice(string oldDeviceName, string newDeviceName)
            {
                // Renaming moves the name to the end: [a, b, c] with a renamed to x becomes [b, c,
                // x].
                if (oldDeviceName != newDeviceName)
                {
                    RemoveDevice(oldDeviceName);
                    AddDevice(newDeviceName);
                }
            }

        }


        /// <summary>
        /// Device edits reach the XML document only through this call.
        /// </summary>
        public void HarvestRelePresentation()
        {
            foreach (Rele rele in reles)
            {
                rele.HarvestPresentation();
            }
        }

        /// <summary>
        /// The index is validated before any element is created, so a rejected name leaves
        /// configurationNode unchanged.
        /// </summary>
        private Rele CreateRele(string indexName)
        {
            if (!IsAllowedIndex(indexName))
                throw new ArgumentException("Не поддерживаемый индекс реле: " + indexName);

            XmlElement releNode = configurationNode.OwnerDocument.CreateElement(ReleNodeName);
            configurationNode.AppendChild(releNode);
            releNode.SetAttribute(Rele.IndexAttributeName, indexName);
            return new Rele(releNode);
        }

        /// <summary>
        /// The given node is wrapped where it is and not appended anywhere; a null node throws from
        /// the Rele constructor before any index check.
        /// </summary>
        public Rele AddRele(XmlNode releNode)
        {
            Rele newRele = new Rele(releNode);
            return AddRele(newRele);
        }

        private Rele AddRele(Rele newRele)
        {
            if (!IsAllowedIndex(newRele.Index))
                throw new ArgumentException("Не поддерживаемый индекс реле: " + newRele.Index);

            // Nothing checks for an existing relay with the same index; if two are added, the
            // indexer returns the first.
            reles.Add(newRele);
            return newRele;

        }

        /// <summary>
        /// Get-or-create lookup: this["B"] with no match appends &lt;Rele index="B"/&gt; to
        /// configurationNode and registers it, while this["X"] throws ArgumentException and creates
        /// nothing.
        /// </summary>
        public Rele this[string name]
        {
            get
            {
                foreach (Rele rele in reles)
                {
                    if (rele.Index == name)
                        return rele;
                }
                

                Rele newRele = null;
                try
                {
                    newRele = CreateRele(name);
                    AddRele(newRele);
                }
                catch(ArgumentException exc)
                {
                    throw exc;
                }
                return newRele;
            }
        }


    }
}
