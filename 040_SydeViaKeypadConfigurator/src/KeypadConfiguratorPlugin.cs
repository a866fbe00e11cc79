namespace SydeVia.KeypadConfigurator
{
	using System;
	using System.Xml;


	/// <summary>
	/// Entry point the tool loads for the DES keypad. It supplies a default serial-port setup with
	/// an empty key map, the information panel type and the wizard type.
	/// </summary>
	public class KeypadConfiguratorPlugin  : SydeVia.Xenus.PluginInterface.IPlugin
	{
		public KeypadConfiguratorPlugin()
		{
		}

		/// <summary>
		/// Если драйвер клавиатуры, возвращает true.
		/// </summary>
		public bool IsCompatible(XmlNode configurationNode)
		{
			// Compatibility is decided by KeypadConfiguratorClass from the given node alone, and a
			// new instance is built for each check.
			KeypadConfiguratorClass devDispenser = new KeypadConfiguratorClass(configurationNode);
			return devDispenser.IsCompatible();
		}

		/// <summary>
		/// Если возвр. true, то Конфигуратор требует
		/// обязательного запуска данного плагина.
		/// </summary>
		public bool IsNecessary
		{
			get
			{
				// Always true, so the tool requires this plug-in to run.
				return true;
			}
		}

		/// <summary>
		/// Название группы драйверов.
		/// </summary>
		public string Group
		{
			get
			{
				return "Простые устройства";
			}
		}


		/// <summary>
		///  Имя драйвера.
		/// </summary>
		public string Name
		{
			get
			{
				return "DES-клавиатура.";
			}
		}


		/// <summary>
		///  Описание драйвера.
		/// </summary>
		public string Description
		{
			get
			{
				return "DES-клавиатура.";
			}
		}

		/// <summary>
		///  Путь в Конфигурационном Файле.
		/// </summary>
		public string ConfigurationPath
		{
			get
			{
				return "configuration/Quavovel/SimpleDevices/SimpleDevice";
			}
		}
			

		/// <summary>
		///  Конфигурация устройства по-умолчанию.
		/// </summary>
		public System.Xml.XmlNode DefaultConfiguration
		{
			get
			{
				XmlDocument docConfig = new XmlDocument();
				// The root element name must stay "SimpleDevice" and match the last step of
				// ConfigurationPath, because the node is fetched below by that name. The assembly
				// and "as" attributes come from KeypadConfiguratorClass so that IsCompatible can
				// recognise this default as belonging to the keypad.
				docConfig.InnerXml = @"<SimpleDevice assembly=""" + KeypadConfiguratorClass.assemblyName + @""" as="""+ KeypadConfiguratorClass.deviceName +@""">"+
					@"<KeypadDriver>"+
					@"<PortNumber>12</PortNumber>"+
					@"<BaudRate>9600</BaudRate>"+
					@"<FlowCTS>true</FlowCTS>"+
					@"<FlowDSR>false</FlowDSR>"+
					@"<ControlDTR>disable</ControlDTR>"+
					@"<SenseDSR>false</SenseDSR>"+
					@"<TxContinue>true</TxContinue>"+
					@"<TxFlowXOFF>false</TxFlowXOFF>"+
					@"<RxFlowXOFF>false</RxFlowXOFF>"+
					@"<ErrorReplace>false</ErrorReplace>"+
					@"<NullDiscard>false</NullDiscard>"+
					@"<AbortOnError>false</AbortOnError>"+
					@"<XonLimit>2048</XonLimit>"+
					@"<XoffLimit>512</XoffLimit>"+
					@"<DataBits>8</DataBits>"+
					@"<ControlRTS>disable</ControlRTS>"+
					@"<Parity>none</Parity>"+
					@"<StopBits>One</StopBits>"+
					@"<XonChar>17</XonChar>"+
					@"<XoffChar>19</XoffChar>"+
					@"<ErrorChar>63</ErrorChar>"+
					@"<EofChar>26</EofChar>"+
					@"<EventChar>0</EventChar>"+
					@"<Handshaking>CtsRts</Handshaking>"+
					@"<RxQueLength>0</RxQueLength>"+
					@"<TxQueLength>0</TxQueLength>"+
					@"<TxTimeoutMulti>50</TxTimeoutMulti>"+
					@"<TxTimeoutConst>150</TxTimeoutConst>"+
					@"<ReceiveMode>true</ReceiveMode>"+
					@"</KeypadDriver>"+
					@"<KeyMap>" +
					@"</KeyMap>" +
					@"</SimpleDevice>";

				// The query runs against the new document, so the returned node belongs to it and
				// not to the caller's configuration document. A new document is built on every
				// get, so each caller receives a separate copy.
				return docConfig.SelectSingleNode("SimpleDevice");
			}
		}

		/// <summary>
		///  Тип компонента, выводящий общую информацию о плагине.
		/// </summary>
		public Type InformationControl
		{
			get
			{                
				return typeof(KeypadConfiguratorInformer);
			}
		}

		/// <summary>
		///  Тип компонента, выводящий форму для создания плагина.
		/// </summary>
		public Type ImportForm
		{
			get
			{                
				// Данный плагин не поддерживает импорт.
				return null;
			}
		}

		/// <summary>
		///  Тип компонента, выводящий форму для конфигурации плагина.
		/// </summary>
		public Type ConfigurationForm
		{
			get
			{                
				return typeof(KeypadConfiguratorWizard);
			}
		}
	}
}
