using System;
using System.Reflection;
using System.Collections;
using System.Xml;
using log4net;

namespace Quavovel.MessageMapping
{
	/// <summary>
	/// Класс определяет адаптер преобразователя сообщений.
	/// </summary>
	public class MessageMappingAdapter
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		private SimpleDevicesAdapter simpleDevicesAdapter;
		/// <summary>
		/// Maps each message type string to its MessageInfo. Keys are case-sensitive and unique.
		/// </summary>
		private Hashtable messages = new Hashtable();

		/// <summary>
		/// Создает нулевое окружение исполнения управляющих сообщений.
		/// </summary>
		private MessageEnvironment globalEnvironment = new MessageEnvironment();

		public MessageMappingAdapter() {}

		/// <summary>
		/// Инициализирует адаптер.
		/// </summary>
		/// <param name="node">XML описание обработчиков сообщений.</param>
		/// <exception cref="System.ArgumentException">
		/// Неправильный формат описания обработчиков сообщений.
		/// </exception>
		public void Initialize( XmlNode node, SimpleDevicesAdapter simpleDevicesAdapter )
		{
			this.simpleDevicesAdapter = simpleDevicesAdapter;

			try
			{
				ReadMessages( node );
			}
			catch ( Exception e )
			{
				throw new ArgumentException( "Неправильный формат описания параметров преобразователя сообщений.", e );
			}
		}

		/// <summary>
		/// Создает новое окружение исполнения управляющих сообщений,
		/// которое наследует глобальное окружение.
		/// </summary>
		/// <returns>Созданное окружение.</returns>
		public MessageEnvironment CreateLocalEnvironment()
		{
			return new MessageEnvironment( globalEnvironment );
		}

		/// <summary>
		/// Обрабатывает сообщение.
		/// </summary>
		/// <param name="name">Тип сообщения.</param>
		/// <param name="localEnvironment">Окружение исполнения управляющих сообщений.</param>
		public void CastMessage( string name, MessageEnvironment localEnvironment )
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Обработка события '" + name + "'" );

			MessageInfo messageInfo = ( MessageInfo ) messages[ name ];
			if ( messageInfo == null )
			{
				log.Debug( "У события '" + name + "' нет обработчиков" );
				return;
			}

			messageInfo.ExecuteHandlers( localEnvironment );
		}

		/// <summary>
		/// Обрабатывает сообщение в глобальном окружении.
		/// </summary>
		/// <param name="name">Тип сообщения.</param>
		public void CastMessage( string name )
		{
			CastMessage( name, globalEnvironment );
		}

		/// <summary>
		/// Глобальное окружение исполнения управляющих сообщений.
		/// </summary>
		public MessageEnvironment GlobalEnvironment { get { return globalEnvironment; } }

		/// <summary>
		/// A second Message element with the same type aborts initialization. A Message with no
		/// SimpleDevice children is kept with zero handlers.
		/// </summary>
		private void ReadMessages( XmlNode messageMappingNode )
		{
			XmlNodeList messageNodeList = messageMappingNode.SelectNodes( "Message" );
			foreach ( XmlNode messageNode in messageNodeList )
			{
				string messageType = messageNode.Attributes[ "type" ].Value;
				if ( messages.Contains( messageType ) )
					throw new ArgumentException( "Повторное определение сообщения типа '" + messageType + "'." );

				MessageInfo messageInfo = new MessageInfo( messageType );
				messages.Add( messageType, messageInfo );
				ReadSimpleDevices( messageNode, messageInfo );
			}
		}

		/// <summary>
		/// Device names are not checked against loaded devices here. An unknown name surfaces only
		/// when the handler runs.
		/// </summary>
		private void ReadSimpleDevices( XmlNode messageNode, MessageInfo messageInfo )
		{
			XmlNodeList simpleDevices = messageNode.SelectNodes( "SimpleDevice" );
			foreach ( XmlNode simpleDeviceNode in simpleDevices )
			{
				string name = simpleDeviceNode.Attributes[ "name" ].Value;
				string message = simpleDeviceNode.Attributes[ "value" ].Value;
				messageInfo.AddHandler( new SimpleDeviceMessageHandler( simpleDevicesAdapter, name, message ) );
			}
		}
	}
}
