/*
 * Edits a keypad driver's key-to-value mapping stored in an XML configuration node, keeping a
 * hashtable, an ordered pair list and a ListView in step. ReadMapping loads Bind elements from the
 * single KeyMap child through Bind, which warns about and skips repeated keys. RemoveBinding and
 * ReplaceBinding parse the ListView item's two columns back into integers to find the entry. The
 * XML changes only when UpdateMapping rewrites KeyMap from the pair list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using SydeVia.Xenus.Configuration;
using System.Web.UI;

namespace SydeVia.KeypadConfigurator
{
	/// <summary>
	/// Реализует конфигуратор модуля драйвера клавиатуры
	/// </summary>
    public class KeypadConfiguratorClass : Configurator
	{
        /// <summary>
        /// Наименование сборки драйвера (атрибут "assembly").
        /// </summary>
        public static string assemblyName = "KeyPadDevice";
        /// <summary>
        /// Имя устройства (атрибут "as").
        /// </summary>
        public static string deviceName = "KeyPadDevice";

        /// <summary>
        /// Key-to-value lookup used to detect repeated keys; the shown code never reads values back
        /// from it.
        /// </summary>
        private Hashtable keyConvertationTable = new Hashtable();
        /// <summary>
        /// Bindings as Pair objects in the order they were added; UpdateMapping writes the XML from
        /// this list.
        /// </summary>
        private ArrayList supportedKeyPairs = new ArrayList();

        ///<summary>Производит инициализацию конфигуратора драйвера клавиатуры</summary>
        ///<param name="configurationNode">Узел настроек XML конфигурации</param>
        public KeypadConfiguratorClass(XmlNode configurationNode) : base(configurationNode)
        {
            AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);
            AddOption("As", "//@as", nameToRegex(deviceName), true);
            // Port and baud rate must be digits only, so "9600" matches and "96a0" does not.
            AddOption("PortNumber", "KeypadDriver/PortNumber", @"^\d+$");
            AddOption("BaudRate", "KeypadDriver/BaudRate", @"^\d+$");
        }


        public bool ContainsKey(int keyID)
        {
            return keyConvertationTable.Contains(keyID);
        }

        public void Bind(int keyID, int valueID, ListView listView)
        {
            // A repeated key leaves the view, table and pair list unchanged.
            if (ContainsKey(keyID))
            {
                MessageBox.Show("Повторное определение клавиши '" + keyID + "'.", "Worning", MessageBoxButtons.OK);
                return;
            }

            // Новая запись на экран
            ListViewItem newListItem = new ListViewItem(keyID.ToString());
            newListItem.SubItems.Add(valueID.ToString());
            listView.Items.Add(newListItem);

            // The table and the pair list are updated together so lookups and the saved mapping
            // stay consistent.
            keyConvertationTable[keyID] = valueID;
            supportedKeyPairs.Add(new Pair(keyID, valueID));
        }

        public void RemoveBinding(ListViewItem listItem, ListView listView)
        {
            // Column 0 holds the key and column 1 the value, as written by Bind; non-numeric text
            // makes Convert throw.
            int keyID = Convert.ToInt32(listItem.SubItems[0].Text);
            int valueID = Convert.ToInt32(listItem.SubItems[1].Text);

            // When the key is not in the table, nothing is removed and the item stays in the view.
            if (keyConvertationTable.Contains(keyID))
            {
                keyConvertationTable.Remove(keyID);
                foreach (Pair pair in supportedKeyPairs)
                {
                    if (keyID == (int) pair.First && valueID == (int) pair.Second)
                    {
                        // Leaving the loop right after removal matters, because an ArrayList
                        // enumerator throws InvalidOperationException once the list has been
                        // modified.
                        supportedKeyPairs.Remove(pair);
                        break;
                    }
                }
                listView.Items.Remove(listItem);
            }
        }

        public void ReplaceBinding(int keyID, int valueID, ListViewItem item, ListView listView)
        {
            int oldKeyID = Convert.ToInt32(item.SubItems[0].Text);
            int oldValueID = Convert.ToInt32(item.SubItems[1].Text);
            // Only the old key is removed from the table, so Bind below accepts a key that is
            // rebound to itself or moved, and rejects one that another entry holds.
            keyConvertationTable.Remove(oldKeyID);

            foreach (Pair pair in supportedKeyPairs)
            {
                if (oldKeyID == (int) pair.First && oldValueID == (int) pair.Second)
                {
                    supportedKeyPairs.Remove(pair);
                    break;
                }
            }
            listView.Items.Remove(item);
            Bind(keyID, valueID, listView);
        }
       
		///<summary>Читает данные из конфигурации</summary>      
		public void ReadMapping(ListView listView)
		{
            XmlNodeList xmlKeyMap = configurationNode.SelectNodes("KeyMap");
            // More than one KeyMap is rejected, and a missing KeyMap leaves the mapping empty.
            if (xmlKeyMap.Count > 1)
                throw new ArgumentException("Разрешено не более одного тега <KeyMap>.");
            if (xmlKeyMap.Count == 0)
                return;
            
            XmlNodeList xmlKeybments = xmlKeyMap.Item(0).SelectNodes("Bind");
            int keyID;
            int valueID;
            foreach (XmlNode xmlKeybment in xmlKeybments)
            {
                // A Bind element without a key or value attribute makes this line throw.
                keyID = Convert.ToInt32(xmlKeybment.Attributes["key"].Value);
                valueID = Convert.ToInt32(xmlKeybment.Attributes["value"].Value);
                Bind(keyID, valueID, listView);
            }
		}

        public void UpdateMapping()
        {
            XmlNodeList xmlKeyMap = configurationNode.SelectNodes("KeyMap");
            if (xmlKeyMap.Count > 1)
                throw new ArgumentException("Разрешено не более одного тега <KeyMap>.");
            
            XmlNode xmlNewKeyMap = xmlKeyMap.Item(0);
            if (xmlNewKeyMap == null)
            {
                // A missing KeyMap is created under the configuration node so there is somewhere
                // to write.
                xmlNewKeyMap = configurationNode.OwnerDocument.CreateElement("KeyMap");
                configurationNode.AppendChild(xmlNewKeyMap);
            }
            // Existing children are cleared first so the element holds only the current pairs.
            xmlNewKeyMap.InnerXml = "";
            
            int keyID;
            int valueID;
            foreach (Pair pair in supportedKeyPairs)
            {
                keyID = (int) pair.First;
                valueID = (int) pair.Second;
                // For example, pairs (1,10) and (2,20) produce two lines: <Bind key="1" value="10"
                // /> and <Bind key="2" value="20" />.
                xmlNewKeyMap.InnerXml += "<Bind key=\"" + keyID + "\" value=\"" + valueID + "\" />" + System.Environment.NewLine;   
            }
        }   
	}
}
