/*
 * Keeps relay settings in an XML configuration node. Each Rele wraps one "Rele" child element,
 * whose index attribute must be one of the letters in ReleIndexes. It reads that element's Device
 * children into an in-memory list when it is constructed. AddDevice, RemoveDevice and RenameDevice
 * change only that list, and HarvestPresentation (or HarvestRelePresentation for every registered
 * relay) rewrites the Device elements from it. The string indexer returns a registered relay by
 * index, or creates, appends and registers a new element for an allowed index that has none yet.
 */
using System;
using System.Collections;
using System.Xml;

using SydeVia.Xenus.Configuration;
using SydeVia.Xenus.Wizard;



namespace SydeVia.DumbReleSwitcherConfigurator
{
	/// <summary>
	/// Конфигуратор.
	/// </summary>
	public class DumbReleSwitcherConfiguratorClass: Configurator
	{
		#region Консанты.
		/// <summary>
		/// Простое имя сборки драйвера (сборки не подписаны и загружаются по простому имени).
		/// </summary>
		public static readonly string assemblyName = "DumbReleSwitcher";

		public static readonly string ReleNodeName = "Rele";
		/// <summary>
		/// Allowed relay indexes; IsAllowedIndex compares exactly and case-sensitively, so "a" is
		/// rejected.
		/// </summary>
		public static readonly string[] ReleIndexes = new string[]{"A", "B", "C", "D", "E", "F", "G", "H"};

		#endregion Константы.

		#region Вложенные классы.

		/// <summary>
		/// Реле и подключенные к нему устройства.
		/// </summary>
		public class Rele
		{
			#region Константы.
			
			public static readonly string IndexAttributeName = "index";
			public static readonly string IntervalAttributeName = "interval";
			public static readonly string DeviceNodeName = "Device";

			#endregion

			#region Поля.
			
			/// <summary>
			/// Device names loaded from the element at construction; edits here reach the XML only
			/// after HarvestPresentation.
			/// </summary>
			protected ArrayList devices = new ArrayList();
			private XmlNode releNode = null;
				
			#endregion

			#region Конструкторы.

			public Rele(XmlNode releNode)
			{
				if(releNode == null)
				{
					throw new ArgumentException("Не задан обязательный аргумент: releNode");
				}
				this.releNode = releNode;
				GetDevicesFromNode();
			}

			#endregion

			#region Методы.

			
			public void Release()
			{
				// Removes the element from its parent in the XML document.
				releNode.ParentNode.RemoveChild(releNode);
			}
			
			#endregion

			#region Свойства.

			//--------------------------------------------------------
			public string Index
			{
				get
				{
					return ((XmlElement)releNode).GetAttribute(IndexAttributeName).ToString();
				}
			}

			public int Interval
			{
				get
				{
					// A missing interval attribute reads as 0; a present but non-numeric value
					// makes int.Parse throw.
					if(releNode.Attributes[IntervalAttributeName] == null)
					{
						return 0;
					}
					return int.Parse(((XmlElement)releNode).GetAttribute(IntervalAttributeName).ToString());
				}
				set
				{
					((XmlElement)releNode).SetAttribute(IntervalAttributeName, value.ToString());
				}
			}
					
			//--------------------------------------------------------
			/// <summary>
			/// Устройства, подключенные к данному каналу.
			/// </summary>
			private void GetDevicesFromNode()
			{
				devices.Clear();
				// Selects only direct children named Device, in document order.
				XmlNodeList deviceNameNodes = releNode.SelectNodes(DeviceNodeName);
				foreach(XmlNode deviceNameNode in deviceNameNodes)
				{
					devices.Add(deviceNameNode.InnerText);
				}
			}

			public void HarvestPresentation()
			{
				// Удаляем органы управления каналом, сохраняем новые параметры
				XmlNodeList deviceNameNodes = releNode.SelectNodes(DeviceNodeName);
				// The device elements are copied into a list before removal, because the
				// XmlNodeList returned by SelectNodes is not a snapshot.
				ArrayList deviceNameNodeList = new ArrayList();
				foreach(XmlNode deviceNameNode in deviceNameNodes)
				{
					deviceNameNodeList.Add(deviceNameNode);
				}
				// The nodes are copied into a list before the loop, so removing children while looping
				// does not skip any.
				foreach(XmlNode deviceNameNode in deviceNameNodeList)
				{
					releNode.RemoveChild(deviceNameNode);
				}

				// Добавление из списка устройств
				foreach(string deviceName in devices)
				{
					// The element is created through the owning document so it can be appended to
					// releNode.
					XmlNode deviceNameNode = releNode.OwnerDocument.CreateElement(DeviceNodeName);
					releNode.AppendChild(deviceNameNode);

					deviceNameNode.InnerText = deviceName;
				}

			}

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
				// Removes only the first matching name; an unknown name gives IndexOf -1, and
				// RemoveAt then throws ArgumentOutOfRangeException.
				devices.RemoveAt(devices.IndexOf(deviceName));
			}

			public void RenameDevice(string oldDeviceName, string newDeviceName)
			{
				if(oldDeviceName != newDeviceName)
				{
					// Renaming moves the device to the end of the list, e.g. [x, y, z] renamed x
					// to w becomes [y, z, w].
					RemoveDevice(oldDeviceName);
					AddDevice(newDeviceName);
				}
			}
		
			#endregion
		}
		#endregion

	

		#region Конструкторы / Деструкторы.
		public DumbReleSwitcherConfiguratorClass(XmlNode configurationNode)
			: base(configurationNode)
		{			
			// Registers options with the base configurator: a name, a path into the configuration,
			// a value pattern and, in the first two calls, a flag.
			AddOption("AssemblyName", "//@assembly", nameToRegex(assemblyName), true);

			AddOption("available", "//@available", @".*", false);	
		
			AddOption("ComportNumber", "ComportNumber", @"^\d+$");
		}

		#endregion Конструкторы / Деструкторы.
		
		public bool IsAllowedIndex(string indexName)
		{
			foreach(string allowedIndexName in ReleIndexes)
			{
				if(allowedIndexName == indexName)
				{
					return true;
				}
			}		
			return false;
		}
		
		public void HarvestRelePresentation()
		{
			// Every registered relay rewrites its Device elements from its list, so call this
			// before the XML is saved.
			foreach(Rele rele in reles)
			{
				rele.HarvestPresentation();
			}
		}

		/// <summary>Создать новое реле по заданному индексу.</summary>
		/// <param name="indexName">Имя индекса.</param>
		private Rele CreateRele(string indexName)
		{
			// Checked before anything is appended, so an unsupported index leaves the document
			// unchanged.
			if(!IsAllowedIndex(indexName))
			{
				throw new ArgumentException("Не поддерживаемый индекс реле: " + indexName);
			}

			XmlNode releNode = configurationNode.OwnerDocument.CreateElement(ReleNodeName);
			configurationNode.AppendChild(releNode);
			((XmlElement)releNode).SetAttribute(Rele.IndexAttributeName, indexName);
			return new Rele(releNode);
		}

		/// <summary>
		/// Wraps an existing element; if its index attribute is missing or not allowed, AddRele
		/// throws and the relay is not registered.
		/// </summary>
		public Rele AddRele(XmlNode releNode) 
		{
			Rele rele = new Rele(releNode);
			return AddRele(rele);
		}

		private Rele AddRele(Rele newRele) 
		{
			if(!IsAllowedIndex(newRele.Index))
			{
				throw new ArgumentException("Не поддерживаемый индекс реле: " + newRele.Index);
			}

			reles.Add(newRele);
			return newRele;
		}

		/// <summary>
		/// Linear search by index; on a miss an allowed index gets a new element, while an
		/// unsupported one throws ArgumentException.
		/// </summary>
		public Rele this[string name] 
		{
			get
			{	
				foreach(Rele rele in reles)
				{
					if(rele.Index == name)
					{
						return rele;
					}
				}

				//создать новое реле
				Rele newRele = null;
				try
				{
					newRele = CreateRele(name);
					AddRele(newRele);
				}
				catch(ArgumentException e)
				{
					throw e;
				}			
				return newRele;
			}			
		}

		#region Переменные.

		//----------------------------------------------------------------------
		protected ArrayList reles = new ArrayList();
				 
		#endregion 
	}
}
