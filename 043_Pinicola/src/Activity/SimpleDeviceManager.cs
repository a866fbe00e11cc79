using System;
using System.Collections;

namespace Pinicola.Activity
{
	/// <summary>
	/// Обработчик запроса устройства.
	/// </summary>
	public delegate void RequestHandler(string type, string response);

	/// <summary>
	/// Обработчик запроса простого устройства.
	/// </summary>
	public delegate void SimpleDeviceHandler(string deviceName, string response);

	/// <summary>
	/// Класс, отвечающий за обращение к простым устройствам, к тому же самому
	/// устройству может обратиться только одна сущность одновременно.
	/// </summary>
	public class SimpleDeviceManager
	{
		/// <summary>
		/// Хэш, хранящий указатели на объекты содержащие атрибуты.
		/// </summary>
		private Hashtable simpleDeviceAttributes = new Hashtable();

		/// <summary>
		/// Конструктор.
		/// </summary>
		public SimpleDeviceManager()
		{
		}

		/// <summary>
		/// Выполняет обращение к простому устройству.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <param name="message">Сообщение, передаваемое устройству.</param>
		/// <param name="successEventName">Имя метода класса Manager, которое
		/// необходимо вызвать в случае успешного выполниния операции.</param>
		/// <param name="failureEventName">Имя метода класса Manager, которое
		/// необходимо вызвать в случае неудачного выполниния операции.</param>
		public void Call(
			string deviceName,
			string message,
			string successEventName,
			string failureEventName)
		{
			// Сохраняем атрибуты обращения к устройству.
			SetAttributes(deviceName, successEventName, failureEventName);

			// Выполняем обращение к устройству.
			Manager.Instance.PinicolaInterface.CallSimpleDevice(deviceName, message);
		}

		/// <summary>
		/// Выполняет обращение к простому устройству.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <param name="message">Сообщение, передаваемое устройству.</param>
		/// <param name="successHandler">Делегат метода который необходимо вызвать
		/// в случае успешного выполниения операции.</param>
		/// <param name="failureHandler">Делегат метода который необходимо вызвать
		/// в случае неудачного выполниения операции.</param>
		public void Call(
			string deviceName,
			string message,
			SimpleDeviceHandler successHandler,
			SimpleDeviceHandler failureHandler)
		{
			// Сохраняем атрибуты обращения к устройству.
			SetAttributes(deviceName, successHandler, failureHandler);

			// Выполняем обращение к устройству.
			Manager.Instance.PinicolaInterface.CallSimpleDevice(deviceName, message);
		}

		/// <summary>
		/// Метод получает имя метода, который необходимо вызвать в случае успешного
		/// выполнения операции. Используется в том случае, если генерация событий
		/// не используется, а используется явный вызов обработчика.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <returns>Имя метода, который необходимо вызвать в случае успешного
		/// выполнения операции.</returns>
		public string GetSuccessEventName(string deviceName)
		{
			// Throws ArgumentException when no call has yet been made for this device.
			SimpleDeviceAttributes attrs = GetAttributes(deviceName);

			// Null when the last call for this device passed delegates instead of event names.
			return attrs.SuccessEventName;
		}

		/// <summary>
		/// Метод получает имя метода, который необходимо вызвать в случае неудачной
		/// попытке выполнения операции.  Используется в том случае, если генерация событий
		/// не используется, а используется явный вызов обработчика.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <returns>Имя метода, который необходимо вызвать в случае неудачной
		/// попытке выполнения операции.</returns>
		public string GetFailureEventName(string deviceName)
		{
			SimpleDeviceAttributes attrs = GetAttributes(deviceName);

			return attrs.FailureEventName;
		}

		/// <summary>
		/// Метод получает делегат метода, который следует вызвать в случае успешного
		/// выполнения операции. Используется в том случае, если необходимо использовать
		/// явный вызов обработчика.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <returns>Делегат метода, который следует вызвать в случае успешного
		/// выполнения операции.</returns>
		public SimpleDeviceHandler GetSuccessHandler(string deviceName)
		{
			// Null when the last call for this device passed event names instead of delegates.
			return GetAttributes(deviceName).SuccessHandler;
		}

		/// <summary>
		/// Метод получает делегат метода, который следует вызвать в случае неудачной
		/// попытке выполнения операции. Используется в том случае, если необходимо
		/// использовать явный вызов обработчика.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <returns>Делегат метода, который следует вызвать в случае неудачной
		/// попытке выполнения операции.</returns>
		public SimpleDeviceHandler GetFailureHandler(string deviceName)
		{
			// Like the other getters, this throws ArgumentException when the device has no stored
			// attributes.
			return GetAttributes(deviceName).FailureHandler;
		}

		/// <summary>
		/// Сохраняет атрибуты в том случае, если обработчик определяется путем
		/// генерации события.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <param name="successEventName">Имя события, которое встретится 
		/// при успешном выполнении операции.</param>
		/// <param name="failureEventName">Имя события, которое встретится
		/// при неудачном выполнении операции.</param>
		private void SetAttributes(
			string deviceName,
			string successEventName,
			string failureEventName)
		{
			// The table keeps one entry per device. A new call replaces the previous attributes,
			// so any reply read after that gets the latest handlers. The Synchronized wrapper
			// serializes this write with the others.
			Hashtable.Synchronized(simpleDeviceAttributes)[deviceName] =
				new SimpleDeviceAttributes(successEventName, failureEventName);
		}

		/// <summary>
		/// Сохраняет атрибуты в том случае, если обработчик определяется
		/// явным вызовом его метода.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <param name="successHandler">Делегат метода, который необходимо вызвать
		/// в случае успешного выполнения операции.</param>
		/// <param name="failureHandler">Делегат метода, который необходимо вызвать
		/// в случае неудачного выполнения операции.</param>
		private void SetAttributes(
			string deviceName,
			SimpleDeviceHandler successHandler,
			SimpleDeviceHandler failureHandler)
		{
			// Same single-entry rule as the event-name overload. Only the latest call's delegates
			// are kept for the device.
			Hashtable.Synchronized(simpleDeviceAttributes)[deviceName] =
				new SimpleDeviceAttributes(successHandler, failureHandler);
		}

		/// <summary>
		/// Возвращает атрибуты, необходимые для обращения к простому устройству.
		/// </summary>
		/// <param name="deviceName">Имя устройства из конфигурации.</param>
		/// <returns>Атрибуты</returns>
		private SimpleDeviceAttributes GetAttributes(string deviceName)
		{
			// Блокируем хэш для того, чтобы другие потоки его не изменили.
			SimpleDeviceAttributes attrs = null;
			// The read takes the same SyncRoot that the Synchronized wrapper locks on writes, so
			// it never sees a write half done.
			lock(simpleDeviceAttributes.SyncRoot)
			{
				attrs = (SimpleDeviceAttributes)simpleDeviceAttributes[deviceName];
			}

			// Если не найдены атрибуты для данного устройства, то генерируем исключение.
			if(attrs == null)
			{
				// Raised when no call has ever stored attributes for this device name.
				throw new ArgumentException(
					"Не найдены атрибуты устройства с именем " + deviceName + ".", "deviceName");
			}

			return attrs;
		}
	}
}
