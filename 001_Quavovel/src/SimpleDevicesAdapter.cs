/*
 * Loads named simple devices from XML and relays their success and failure results to the front
 * end. For each device it instantiates the first type in an assembly that implements
 * ISimpleDevice, and keeps the instances in a table keyed by the device's Name. Initialize must
 * run first: it stores the front end that the result handlers call, and it fills the table that
 * Call looks up by name and Devices copies out.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Xml;
using log4net;
using QuavovelDeviceInterface;
using GaldaVia;
using CylaNia;

namespace Quavovel
{
	/// <summary>
	/// Class SimpleDeviceAdapter
	/// </summary>
	public class SimpleDevicesAdapter
	{
		private static readonly ILog log = LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		private IFrontEnd frontEndAdapter;

		/// <summary>
		/// Keyed by ISimpleDevice.Name with ordinary string equality, so names that differ only in
		/// case are different devices.
		/// </summary>
		private Hashtable simpleDevices = new Hashtable();

		public SimpleDevicesAdapter() {}

		public void Initialize( XmlNode node, IFrontEnd frontEndAdapter )
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Вызов метода инициализации адаптера простых устройств." );

			this.frontEndAdapter = frontEndAdapter;

			TagValueReader tagValueReader = new TagValueReader();

			XmlNodeList simpleDeviceNodeList = node.SelectNodes( "SimpleDevice" );
			foreach ( XmlNode simpleDeviceNode in simpleDeviceNodeList )
			{
				string assemblyName =
					tagValueReader.GetStringValue( simpleDeviceNode, "assembly" );

				// The instance is created and its Name read before Initialize runs, so Name must
				// be available from construction; a duplicate's instance is still created before
				// it is dropped.
				ISimpleDevice simpleDevice = ( ISimpleDevice ) GetType( assemblyName, typeof( ISimpleDevice ) );
				if ( log.IsDebugEnabled )
					log.Debug( "Попытка загрузки простого устройства из сборки " + assemblyName + "." );

				// For a duplicate name, the new instance is skipped and the earlier instance is
				// kept in the table.
				if ( simpleDevices.ContainsKey( simpleDevice.Name ) )
				{
					log.Warn( "Повторная загрузка простого устройства " + simpleDevice.Name + "." );
					continue;
				}
				else
				{
					if ( log.IsDebugEnabled )
						log.Debug( "Загрузка простого устройства " + simpleDevice.Name + "." );

					// Handlers are attached only to devices that are kept, so a skipped duplicate
					// never reports results to the front end.
					simpleDevice.Initialize( simpleDeviceNode );
					simpleDevice.ExecutionSucceed += new SimpleDeviceResultHandler( OnSimpleDeviceSuccess );
					simpleDevice.ExecutionFailed += new SimpleDeviceResultHandler( OnSimpleDeviceFailure );
				}

				simpleDevices[ simpleDevice.Name ] = simpleDevice;
			}
		}

		/// <summary>
		/// Вызывает простое устройство.
		/// </summary>
		/// <param name="deviceName">Имя простого устройства.</param>
		/// <param name="message">Параметры простого устройства.</param>
		public void Call( string deviceName, string message )
		{
			if ( log.IsDebugEnabled )
				log.Debug( "Вызов простого устройства " + deviceName + "с параметрами " + message + "." );

			// An unknown name throws ArgumentException to the caller, while any exception from
			// Execute is logged and swallowed; results reach the front end only through the
			// ExecutionSucceed and ExecutionFailed events.
			ISimpleDevice simpleDevice = GetSimpleDevice( deviceName );
			if ( simpleDevice != null )
			{
				try
				{
					simpleDevice.Execute( message );
				}
				catch ( Exception e )
				{
					log.Error( "Ошибка работы с простым устройством.", e );
				}
			}
			else
				throw new ArgumentException( "Не найдено простое устройство с именем " + deviceName + ".", "deviceName" );
		}

		/// <summary>
		/// Добавляет простое устройство в адаптер в целях отладки.
		/// </summary>
		/// <param name="simpleDevice">Простое устройство.</param>
		public void DebugAddSimpleDevice( ISimpleDevice simpleDevice )
		{
			// Unlike Initialize, this neither calls the device's Initialize nor skips an existing
			// name: it replaces the entry. The result handlers still use frontEndAdapter, which
			// stays null unless Initialize has run.
			simpleDevice.ExecutionSucceed += new SimpleDeviceResultHandler( OnSimpleDeviceSuccess );
			simpleDevice.ExecutionFailed += new SimpleDeviceResultHandler( OnSimpleDeviceFailure );

			simpleDevices[ simpleDevice.Name ] = simpleDevice;
		}

		/// <summary>
		/// Коллекция простых устройств.
		/// </summary>
		public ISimpleDevice[] Devices { get { return GetDeviceCollection(); } }

		private ISimpleDevice[] GetDeviceCollection()
		{
			// A new array is built on each access in Hashtable enumeration order, so later table
			// changes do not show in an array already returned.
			ISimpleDevice[] deviceCollection = new ISimpleDevice[ simpleDevices.Count ];
			simpleDevices.Values.CopyTo( deviceCollection, 0 );
			return deviceCollection;
		}


		private void OnSimpleDeviceSuccess( ISimpleDevice sender, string result )
		{
			frontEndAdapter.SimpleDeviceSuccess( sender.Name, result );
		}

		private void OnSimpleDeviceFailure( ISimpleDevice sender, string result )
		{
			frontEndAdapter.SimpleDeviceFailure( sender.Name, result );
		}

		/// <summary>
		/// A missing file, a type load failure, a SystemException during creation or an assembly
		/// with no matching type all surface as DeploymentException.
		/// </summary>
		private object GetType( string assemblyName, Type interfaceType )
		{
			if ( assemblyName == String.Empty )
				throw new DeploymentException( "Не указано имя загружаемой сборки." );

			try
			{
				Assembly assembly = Assembly.Load( assemblyName );
				if ( log.IsDebugEnabled )
					log.Debug( "Загрузка сборки: " + assembly.FullName + "." );

				foreach ( Type type in assembly.GetTypes() )
				{
					// Types are scanned in order and the first whose interfaces include
					// interfaceType, matched by full name ignoring case, is instantiated;
					// Activator.CreateInstance needs a public parameterless constructor.
					if ( type.GetInterface( interfaceType.FullName, true ) != null )
						try
						{
							return Activator.CreateInstance( type );
						}
						catch ( SystemException e )
						{
							throw new DeploymentException( "Ошибка загрузки адаптера " + interfaceType.Name +
								" из сборки " + assemblyName + ".", e );
						}
				}
			}
			catch ( FileNotFoundException e )
			{
				throw new DeploymentException( "Не найден файл сборки " + assemblyName + ".", e );
			}
			catch ( ReflectionTypeLoadException e )
			{
				throw new DeploymentException( "Ошибка загрузки сборки " + assemblyName + ".", e );
			}

			throw new DeploymentException( "Ошибка загрузки адаптера " + interfaceType.Name +
				" из сборки " + assemblyName + "." );
		}

		private ISimpleDevice GetSimpleDevice( string simpleDeviceName )
		{
			// Returns null for an unknown name, so that Call can raise the ArgumentException.
			if ( simpleDevices.Contains( simpleDeviceName ) )
				return ( ISimpleDevice ) simpleDevices[ simpleDeviceName ];

			return null;
		}
	}
}
