using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

namespace SydeVia.GprsConnectorConfigurator
{
	/// <summary>
	/// Конфигуратор GPRS-коннектора.
	/// </summary>
	partial class GprsConnectorConfiguratorClass : SydeVia.Xenus.Configuration.Configurator
	{
        /// <summary>
        /// Simple name of the adapter assembly that the configuration's assembly attribute must
        /// contain; nameToRegex turns it into the pattern checked by the AssemblyName option.
        /// </summary>
        public static readonly string assemblyName = "GprsConnector";

        #region Conections Node
        /// <summary>
        /// Stays null until the first connection is added through AddNewConnection, which then
        /// creates the Connections element under the configuration node.
        /// </summary>
        public XmlNode connectionsNodes = null;

        public static readonly string connectionsNodeName = "Connections";

        public static readonly string connectionNodeName = "Connection";

        /// <summary>
        /// Holds Connection objects only; lookups compare EntryName, so names are kept unique by
        /// AddConnection and RenameConnection.
        /// </summary>
        protected ArrayList connections = new ArrayList();

        protected GprsConnnectionControl gprsConnnectionControl = null;
        #endregion


        public GprsConnectorConfiguratorClass(XmlNode configurationNode)
			: base(configurationNode)
		{
			// Options marked true are required; the attribute options use "//@" so they are
			// matched anywhere in the document, not only under this node.
			AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true); 
            AddOption("switchedOn", "//@switchedOn", ".*", false);
            AddOption("powerResetEnabled", "//@powerResetEnabled", ".*", false);

			// Numeric options accept only non-negative integers written as digits; an empty value
			// fails the pattern.
			AddOption("MaxConnectionAttempt", "MaxConnectionAttempt", @"^\d+$", true);
			
			AddOption("Ping", "Ping", ".*");

			AddOption("Ping/PingHostName", "Ping/PingHostName", ".*");

			AddOption("Ping/PingIntervalTimeout", "Ping/PingIntervalTimeout", @"^\d+$");
			AddOption("Ping/PingWaitingTimeout", "Ping/PingWaitingTimeout", @"^\d+$");
			AddOption("Ping/PingPacketSize", "Ping/PingPacketSize", @"^\d+$");
			AddOption("Ping/PingFailedMaxNumber", "Ping/PingFailedMaxNumber", @"^\d+$");


        }

        /// <summary>
        /// Состоит ли коннекция с таким именем в списке коннекций
        /// </summary>
        /// <param name="name">имя коннекции</param>
        public bool ContainsConnection(string name)
        {
            // Linear scan with ordinal, case-sensitive comparison, so "Gprs" and "gprs" count as
            // different names.
            foreach (Connection connection in connections)
            {
                if (connection.EntryName == name) return true;
            }

            return false;
        }

        /// <summary>
        /// Получить количество коннекций в списке коннекций
        /// </summary>
        public int ConnectionsCount
        {
            get
            {
                return connections.Count;
            }
        }

        /// <summary>
        /// Получить коннекцию по её уникальному имени
        /// </summary>
        /// <param name="name">Имя коннекции</param>
        public Connection GetConnection(string name)
        {
            // Returns the first match, or null when no connection has this name.
            foreach (Connection connection in connections)
            {
                if (connection.EntryName == name) return connection;
            }

            return null;
        }

        /// <summary>
        /// Pushes every connection name to the control; any failure, including a control never set
        /// through SetConnnectionsPresenter, is reported in a message box instead of being thrown.
        /// </summary>
        public void FeedConnnectionsPresentation()
        {
            try
            {
                gprsConnnectionControl.BeginListUpdate();
                foreach (Connection connection in connections)
                {
                    gprsConnnectionControl.AddConnection(connection.EntryName);
                }
                // Not reached if AddConnection throws, so the list update can stay open after an
                // error.
                gprsConnnectionControl.EndListUpdate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка загрузки настроек", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Links both ways: the control gets a back reference to this configurator so its edits can
        /// call back here.
        /// </summary>
        public void SetConnnectionsPresenter(GprsConnnectionControl gprsConnnectionControl)
        {
            this.gprsConnnectionControl = gprsConnnectionControl;
            this.gprsConnnectionControl.Configurator = this;
        }
        /// <summary>
        /// Создать новую коннекцию с заданным именем и добавить в конфигурацию
        /// </summary>
        /// <param name="name">имя коннекции</param>
        /// <returns>Возвращает созданную коннекцию</returns>
        public Connection AddNewConnection(string name)
        {
            // Checked before any XML is created, so a duplicate name leaves the document
            // unchanged.
            if(ContainsConnection(name))
            {
                throw new ArgumentException("Коннекция с именем '" + name + "' уже существует");
            }

            // создаём секцию коннекций
            if (connectionsNodes == null)
            {
                connectionsNodes = configurationNode.OwnerDocument.CreateElement(connectionsNodeName);
                configurationNode.AppendChild(connectionsNodes);
            }

            // создаём секцию подключения
            XmlNode  connectionNode = configurationNode.OwnerDocument.CreateElement(connectionNodeName);
            // The node is attached before the Connection is built, so the constructor's field
            // checks and the later setters work on the live document.
            connectionsNodes.AppendChild(connectionNode);

            // создаём необходимые поля
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.entryName_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.userName_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.Password_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.PhoneNumber_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.InitCommand_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.PIN_Name));
            connectionNode.AppendChild(connectionNode.OwnerDocument.CreateElement(
                Connection.ModemComPortNumber_Name));

            //создаем объект
            Connection connection = new Connection(connectionNode);
            connection.EntryName = name;

            // Goes through the shared path so the new name is also shown in the control when one
            // is attached.
            return AddConnection(connection);
        }

        /// <summary>
        /// Добавить в список коннекций и в конфигурацию,
        /// созданую по переданому XML-узлу
        /// </summary>
        /// <param name="connectionNode">Корневой XML-узел коннекции</param>
        public Connection AddConnection(XmlNode connectionNode)
        {
            // The constructor throws ArgumentException if any required field is missing from the
            // node.
            Connection newConnection = new Connection(connectionNode);
            return AddConnection(newConnection);
        }

        /// <summary>
        /// Добавить в список коннекций и в конфигурацию
        /// переданую новую коннекцию
        /// </summary>
        /// <param name="newConnection">Новая коннекция</param>
        public Connection AddConnection(Connection newConnection)
        {
            // For a node loaded from XML this is where a duplicate name is rejected; the node
            // itself is not removed from the document.
            if (this.ContainsConnection(newConnection.EntryName))
            {
                throw new ArgumentException("Коннекция с именем '" + 
                    newConnection.EntryName + "' уже существует");
            }

            connections.Add(newConnection);
            if (gprsConnnectionControl != null)
            {
                // The control gets the name only; it is kept in step with the list whenever a
                // control is attached.
                gprsConnnectionControl.AddConnection(newConnection.EntryName);
            }
            return newConnection;
        }

        /// <summary>
        /// Переименование коннекции
        /// </summary>
        /// <param name="name">имя коннекции</param>
        /// <param name="newName">новое имя коннекции</param>
        public Connection RenameConnection(string name, string newName)
        {
            Connection user = GetConnection(name);
            // Silently does nothing when the old name is unknown or the new name is taken; the
            // caller can tell only by reading EntryName of the returned object, which is null in
            // the first case. The control is not notified of the new name here.
            if ((user != null) && (!ContainsConnection(newName)))
            {
                user.EntryName = newName;
            }

            return user;
        }

        /// <summary>
        /// Удалить из списка коннекций и из конфигурации коннекцию
        /// </summary>
        /// <param name="name">имя коннекции</param>
        public void RemoveConnection(string name)
        {
            // A null or unknown name is ignored without error.
            if ((name != null) && ContainsConnection(name))
            {
                Connection user = GetConnection(name);
                // Detaches the XML node first, then drops the object and the name in the control,
                // so all three stay in step.
                user.Release();
                connections.Remove(user);
                if (gprsConnnectionControl != null)
                {
                    gprsConnnectionControl.RemoveConnection(name);
                }
            }
        }


    }
}
