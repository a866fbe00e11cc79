/*
 * Wraps one connection element of the XML configuration. Every property reads or writes its child
 * element directly, so no values are cached apart from the IP settings wrapper. The constructor
 * requires all seven required children and builds the IPSettings wrapper when an IpSettings child
 * already exists. FeedPresentation copies values into a GprsConnnectionControl, and
 * HarvestPresentation writes the control's values back, creating or removing the IpSettings
 * element as IsManualIPSettings says. The ipSettings field is non-null exactly when the IpSettings
 * element has been wrapped; FeedPresentation and RemoveIPSettings depend on that pairing.
 */
using System;
using System.Xml;

namespace SydeVia.GprsConnectorConfigurator
{
    partial class GprsConnectorConfiguratorClass
    {
        public class Connection
        {
            /// <summary>
            /// These seven names are the required child element names. The constructor checks each
            /// one, and AddNewConnection creates an empty element for each, so a freshly built
            /// connection passes those checks.
            /// </summary>
            public static readonly string entryName_Name = "EntryName";
            public static readonly string userName_Name = "UserName";
            public static readonly string Password_Name = "Password";
            public static readonly string PhoneNumber_Name = "PhoneNumber";
            public static readonly string InitCommand_Name = "InitCommand";
            public static readonly string PIN_Name = "PIN";
            public static readonly string ModemComPortNumber_Name = "ModemComPortNumber";

            /// <summary>
            /// Optional child. Its mere presence means the connection uses manual IP settings.
            /// </summary>
            public static readonly string IpSettings_Name = "IpSettings";

            /// <summary>
            /// Узел коннекции
            /// </summary>
            XmlNode connectionNode = null;

            /// <summary>
            /// Настройки IP
            /// </summary>
            IPSettings ipSettings = null;

            /// <summary>
            /// Конструктор создаёт объект коннекции по переданному XML-узлу
            /// </summary>
            /// <param name="connectionNode">Корневой XML-узел коннекции</param>
            public Connection(XmlNode connectionNode)
            {
                // The node is stored before validation, but if any check throws, the constructor
                // never returns an object.
                this.connectionNode = connectionNode;

                // A bare name in SelectSingleNode matches only a direct child. Only existence is
                // tested, so an empty element passes. A null connectionNode fails here with
                // NullReferenceException.
                if (connectionNode.SelectSingleNode(entryName_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + entryName_Name);
                }

                if (connectionNode.SelectSingleNode(userName_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + userName_Name);

                }

                if (connectionNode.SelectSingleNode(Password_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + Password_Name);

                }

                if (connectionNode.SelectSingleNode(PhoneNumber_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + PhoneNumber_Name);

                }

                if (connectionNode.SelectSingleNode(InitCommand_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + InitCommand_Name);

                }

                if (connectionNode.SelectSingleNode(PIN_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + PIN_Name);

                }

                if (connectionNode.SelectSingleNode(ModemComPortNumber_Name) == null)
                {
                    throw new ArgumentException("В элементе конфигурации не определено поле: " + ModemComPortNumber_Name);
                }


                // An existing IpSettings element is wrapped here. CreateIPSettings finds it, so
                // nothing new is appended while loading.
                if (HasIPSettingsNode())
                {
                    CreateIPSettings();
                }
            }

            /// <summary>
            /// В узле коннекции есть секция ручных настроек IP
            /// </summary>
            private bool HasIPSettingsNode()
            {
                // Returns true even for an IpSettings element with no children.
                return connectionNode.SelectSingleNode(IpSettings_Name) != null;
            }

            /// <summary>
            /// Создать ручные настройки IP коннекции
            /// </summary>
            public IPSettings CreateIPSettings()
            {
                // The wrapper is created once. Later calls return the same object and never append
                // a second IpSettings element.
                if (ipSettings == null)
                {
                    XmlNode ipSettingsNode = connectionNode.SelectSingleNode(IpSettings_Name);
                    if (ipSettingsNode == null)
                    {
                        // AppendChild returns the appended node, so ipSettingsNode then points at
                        // the new empty element.
                        ipSettingsNode = 
                            connectionNode.AppendChild(connectionNode
                                .OwnerDocument.CreateElement(IpSettings_Name));
                    }
                    ipSettings = new IPSettings(ipSettingsNode);
                }

                return ipSettings;
            }

            /// <summary>
            /// Уничтожение секция ручных настроек IP из настроек
            /// </summary>
            public void RemoveIPSettings()
            {
                // Removal is keyed on the field rather than the XML. Because the constructor wraps
                // any IpSettings element found at load, the field is set whenever the element
                // exists.
                if (ipSettings != null)
                {
                    XmlNode ipSettingsNode = connectionNode.SelectSingleNode(IpSettings_Name);

                    if (ipSettingsNode != null)
                    {
                        ipSettingsNode = connectionNode.RemoveChild(ipSettingsNode);
                    }

                    // After this, IP_Settings returns null until CreateIPSettings is called again.
                    ipSettings = null;
                }
            }

            /// <summary>
            /// Получение объекта с ручными настройками IP
            /// </summary>
            public IPSettings IP_Settings
            {
                get
                {
                    // Null when the connection has no manual IP section, so callers must check
                    // before using it.
                    return ipSettings;
                }
            }

            /// <summary>
            /// Название наборной коннекции
            /// </summary>
            public string EntryName
            {
                get
                {
                    // Looked up in the XML on every access. The constructor guaranteed that the
                    // child exists, so this would only fail if the element were removed by other
                    // code.
                    return connectionNode.SelectSingleNode(entryName_Name).InnerText;
                }
                set
                {
                    // Assigning InnerText replaces the child's content with a single text node. No
                    // uniqueness check happens here; RenameConnection and AddConnection do that at
                    // the list level.
                    connectionNode.SelectSingleNode(entryName_Name).InnerText = value;
                }
            }

            /// <summary>
            /// Имя пользователя наборной коннекции
            /// </summary>
            public string UserName
            {
                get
                {
                    return connectionNode.SelectSingleNode(userName_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(userName_Name).InnerText = value;
                }
            }

            /// <summary>
            /// Пароль наборной коннекции
            /// </summary>
            public string Password
            {
                get
                {
                    return connectionNode.SelectSingleNode(Password_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(Password_Name).InnerText = value;
                }
            }

            /// <summary>
            /// Номер телефона наборной коннекции
            /// </summary>
            public string PhoneNumber
            {
                get
                {
                    return connectionNode.SelectSingleNode(PhoneNumber_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(PhoneNumber_Name).InnerText = value;
                }
            }

            /// <summary>
            /// Команда инициализации модема наборной коннекции
            /// </summary>
            public string InitCommand
            {
                get
                {
                    return connectionNode.SelectSingleNode(InitCommand_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(InitCommand_Name).InnerText = value;
                }
            }

            /// <summary>
            /// PIN SIM карты наборной коннекции
            /// </summary>
            public string PIN
            {
                get
                {
                    return connectionNode.SelectSingleNode(PIN_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(PIN_Name).InnerText = value;
                }
            }

            /// <summary>
            /// Номер COM порта - модема наборной коннекции
            /// </summary>
            public string ModemComPortNumber
            {
                get
                {
                    return connectionNode.SelectSingleNode(ModemComPortNumber_Name).InnerText;
                }
                set
                {
                    connectionNode.SelectSingleNode(ModemComPortNumber_Name).InnerText = value;
                }
            }


            /// <summary>
            /// Освобождение подключения
            /// </summary>
            public void Release()
            {
                // Detaches the element from its parent, so it disappears from the saved
                // configuration. The object still holds the detached node, and a second call
                // throws because ParentNode is then null.
                connectionNode.ParentNode.RemoveChild(connectionNode);
            }

            /// <summary>
            /// Заполнить данные презентации
            /// </summary>
            /// <param name="gprsConnnectionControl">Элемент управления коннекциями</param>
            public void FeedPresentation(GprsConnnectionControl gprsConnnectionControl)
            {
                // Copies the seven required fields one to one into the control.
                gprsConnnectionControl.EntryName = this.EntryName;

                gprsConnnectionControl.UserName = this.UserName;
                gprsConnnectionControl.Password = this.Password;
                gprsConnnectionControl.PhoneNumber = this.PhoneNumber;
                gprsConnnectionControl.InitCommand = this.InitCommand;
                gprsConnnectionControl.PIN = this.PIN;
                gprsConnnectionControl.ModemComPortNumber = this.ModemComPortNumber;

                // Decided by the XML node. The values are read through ipSettings, which is set
                // whenever that node was wrapped.
                if (HasIPSettingsNode() == true)
                {
                    gprsConnnectionControl.IPAddress = ipSettings.IpAddress;

                    gprsConnnectionControl.DNSAddress = ipSettings.IpDnsAddress;

                    gprsConnnectionControl.DNSAlternateAddress =
                        ipSettings.IpDnsAlternateAddress;
                }
                else
                {
                    // Clears the IP fields so that addresses shown for a previously displayed
                    // connection do not remain in the control.
                    gprsConnnectionControl.IPAddress = string.Empty;
                    gprsConnnectionControl.DNSAddress = string.Empty;
                    gprsConnnectionControl.DNSAlternateAddress = string.Empty;
                }
            }


            /// <summary>
            /// Вытащить данные из презентации
            /// </summary>
            /// <param name="gprsConnnectionControl">Элемент управления коннекциями</param>
            public void HarvestPresentation(GprsConnnectionControl gprsConnnectionControl)
            {
                // Every required field is overwritten from the control, including EntryName. Any
                // lookup by name afterwards must use the new value.
                this.EntryName = gprsConnnectionControl.EntryName;

                this.UserName = gprsConnnectionControl.UserName;
                this.Password = gprsConnnectionControl.Password;
                this.PhoneNumber = gprsConnnectionControl.PhoneNumber;
                this.InitCommand = gprsConnnectionControl.InitCommand;
                this.PIN = gprsConnnectionControl.PIN;
                this.ModemComPortNumber = gprsConnnectionControl.ModemComPortNumber;

                if (gprsConnnectionControl.IsManualIPSettings == true)
                {
                    CreateIPSettings();
                    ipSettings.IpAddress = gprsConnnectionControl.IPAddress;
                    ipSettings.IpDnsAddress = gprsConnnectionControl.DNSAddress;
                    ipSettings.IpDnsAlternateAddress = gprsConnnectionControl.DNSAlternateAddress;
                }
                else
                {
                    // Otherwise the whole IpSettings element is deleted, discarding any stored
                    // addresses.
                    if (HasIPSettingsNode())
                    {
                        RemoveIPSettings();
                    }
                }
            }



            /// <summary>
            /// Вложенный класс для работы с секцией ручных настроек IP устройства
            /// </summary>
            public class IPSettings
            {
                /// <summary>
                /// Names of the optional children of IpSettings. Any of them may be missing.
                /// </summary>
                public static readonly string IpAddress_Name = "IpAddress";

                public static readonly string IpDnsAddress_Name = "IpDnsAddress";

                public static readonly string IpDnsAlternateAddress_Name = "IpDnsAlternateAddress";

                /// <summary>
                /// Секция настроек  IP
                /// </summary>
                XmlNode ipSettingsNode = null;

                /// <summary>
                /// Создаёт объект по узлу ручных настроек IP
                /// </summary>
                /// <param name="ipSettingsNode">Узел настроек IP</param>
                public IPSettings(XmlNode ipSettingsNode)
                {
                    // No validation is done, because every child is optional and is handled by the
                    // helpers below.
                    this.ipSettingsNode = ipSettingsNode;
                }

                /// <summary>
                /// Returns the existing child, or appends an empty one and returns it, so a name
                /// never gets two children.
                /// </summary>
                private XmlNode CreateSettingsNode(string nodeName)
                {
                    XmlNode node = ipSettingsNode.SelectSingleNode(nodeName);
                    if (node == null)
                    {
                        node = ipSettingsNode.AppendChild(
                            ipSettingsNode.OwnerDocument.CreateElement(nodeName));
                    }
                    return node;
                }

                /// <summary>
                /// A missing child reads as an empty string. FeedPresentation can therefore copy
                /// values into the control without null checks.
                /// </summary>
                private string GetNodeValueSafe(string nodeName)
                {
                    XmlNode node = ipSettingsNode.SelectSingleNode(nodeName);
                    if (node != null)
                    {
                        return node.InnerText;
                    }
                    return string.Empty;
                }

                private void SetNodeValueSafe(string nodeName, string val)
                {
                    XmlNode node = ipSettingsNode.SelectSingleNode(nodeName);

                    // An empty value with no existing child writes nothing, so clearing a field
                    // that was never set adds no empty element. An empty value with an existing
                    // child keeps that child but empties its text.
                    if (node == null && val == string.Empty)
                    {
                        return;
                    }

                    // Reaching here with a null node means val is non-empty, so the child is
                    // created before it is written.
                    if (node == null && val != string.Empty)
                    {
                        node = CreateSettingsNode(nodeName);
                    }                    

                    // By this point node refers to either the existing child or the one just
                    // created.
                    node.InnerText = val;
                }
                
                /// <summary>
                /// IP адрес устройства (может отсутствовать)
                /// </summary>
                public string IpAddress
                {
                    get
                    {
                        // Each of the three properties maps to one child name through the safe
                        // helpers, so a missing child reads as empty and an empty write adds
                        // nothing.
                        return GetNodeValueSafe(IpAddress_Name);
                    }
                    set
                    {
                        SetNodeValueSafe(IpAddress_Name, value);
                    }
                }

                /// <summary>
                /// Адрес DNS (может отсутствовать)
                /// </summary>
                public string IpDnsAddress
                {
                    get
                    {
                        return GetNodeValueSafe(IpDnsAddress_Name);
                    }
                    set
                    {
                        SetNodeValueSafe(IpDnsAddress_Name, value);
                    }
                }

                /// <summary>
                /// Альтернативный адрес DNS (может отсутствовать)
                /// </summary>
                public string IpDnsAlternateAddress
                {
                    get
                    {
                        return GetNodeValueSafe(IpDnsAlternateAddress_Name);
                    }
                    set
                    {
                        SetNodeValueSafe(IpDnsAlternateAddress_Name, value);
                    }
                }
            }

        }
    }
}
