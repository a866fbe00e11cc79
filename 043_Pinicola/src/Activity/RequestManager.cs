using System;
using System.Collections;

namespace Pinicola.Activity
{
	/// <summary>
	/// Алгоритмический контекст запросов шлюзу.
	/// </summary>
	public class RequestManager
	{
		/// <summary>
		/// Таблица атрибутов запросов.
		/// </summary>
		private Hashtable requestAttributes = new Hashtable();

		/// <summary>
		/// Инициализирует экземпляр класса RequestManager.
		/// </summary>
		public RequestManager()
		{
		}

		/// <summary>
		/// Генерирует запрос заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <param name="parameters">Параметры запроса.</param>
		/// <param name="successEventName">Имя события, возникающего при успешном выполнении запроса.</param>
		/// <param name="failureEventName">
		/// Имя события, возникающего при неуспешном выполнении запроса.
		/// </param>
		public void Create(string type, string parameters, string successEventName, 
			string failureEventName)
		{
			// Attributes are stored before the request is sent, so a reply arriving during
			// CreateRequest can already find them.
			SetAttributes(type, successEventName, failureEventName);
			// Only one set of attributes is kept per request type: a second request of the same
			// type replaces the events or handlers of the first.
			Manager.Instance.PinicolaInterface.CreateRequest(type, parameters);
		}

		/// <summary>
		/// Генерирует запрос заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <param name="parameters">Параметры запроса.</param>
		/// <param name="successHandler">
		/// Обработчик ответа при успешном выполнении запроса.
		/// </param>
		/// <param name="failureHandler">
		/// Обработчик ответа при неуспешном выполнении запроса.
		/// </param>
		public void Create(string type, string parameters, RequestHandler successHandler,
			RequestHandler failureHandler)
		{
			// A request created with handlers leaves its event names null, and one created with
			// event names leaves its handlers null.
			SetAttributes(type, successHandler, failureHandler);
			Manager.Instance.PinicolaInterface.CreateRequest(type, parameters);
		}

		/// <summary>
		/// Возвращает имя события, возникающего при успешном выполнении запроса.
		/// </summary>
		/// <remarks>
		/// Событие возникает, если обработчик запроса вернул true.
		/// </remarks>
		/// <param name="type">Тип запроса.</param>
		/// <returns>
		/// Имя события, возникающего при успешном выполнении запроса
		/// или null, если оно не задано.
		/// </returns>
		public string GetSuccessEventName(string type)
		{
			// Throws ArgumentException when no request of this type was ever created; a null
			// return only means the name was not set.
			RequestAttributes attributes = GetAttributes(type);
			return attributes.SuccessEventName;
		}

		/// <summary>
		/// Возвращает имя события, возникающего при неуспешном выполнении запроса.
		/// </summary>
		/// <remarks>
		/// Событие возникает, если обработчик запроса вернул false.
		/// </remarks>
		/// <param name="type">Тип запроса.</param>
		/// <returns>
		/// Имя события, возникающего при неуспешном выполнении запроса
		/// или null, если оно не задано.
		/// </returns>
		public string GetFailureEventName(string type)
		{
			RequestAttributes attributes = GetAttributes(type);
			return attributes.FailureEventName;
		}

		/// <summary>
		/// Возвращает обработчик ответа при успешной обработке запроса заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <returns>
		/// Обработчик ответа при успешной обработке запроса 
		/// или null, если обработчик не задан.
		/// </returns>
		public RequestHandler GetSuccessHandler(string type)
		{
			// Same rule as the event-name getters: an unknown type throws, an unset handler
			// returns null.
			return GetAttributes(type).SuccessHandler;
		}

		/// <summary>
		/// Возвращает обработчик ответа при неуспешной обработке запроса заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <returns>
		/// Обработчик ответа при неуспешной обработке запроса 
		/// или null, если обработчик не задан.
		/// </returns>
		public RequestHandler GetFailureHandler(string type)
		{
			return GetAttributes(type).FailureHandler;
		}

		/// <summary>
		/// Задает атрибуты запроса заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <param name="successEventName">Имя события, возникающего при успешном выполнении запроса.</param>
		/// <param name="failureEventName">Имя события, возникающего при неуспешномвыполнении запроса.</param>
		private void SetAttributes(string type, string successEventName, string failureEventName)
		{
			// Writes go through a synchronized wrapper while reads lock SyncRoot directly; both
			// share the table's SyncRoot, so reads and writes exclude each other.
			Hashtable.Synchronized(requestAttributes)[type] = new RequestAttributes(successEventName, 
				failureEventName);
		}

		/// <summary>
		/// Задает атрибуты запроса заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <param name="successHandler">Обработчик ответа при успешной обработке запроса.</param>
		/// <param name="failureHandler">Обработчик ответа при неуспешной обработке запроса.</param>
		private void SetAttributes(string type, RequestHandler successHandler, RequestHandler failureHandler)
		{
			Hashtable.Synchronized(requestAttributes)[type] = new RequestAttributes(successHandler, 
				failureHandler);
		}

		/// <summary>
		/// Возвращает атрибуты запроса заданного типа.
		/// </summary>
		/// <param name="type">Тип запроса.</param>
		/// <returns>Атрибуты запроса.</returns>
		/// <exception cref="ArgumentException">Пробрасывается, если 
		/// атрибуты запроса заданного типа не найдены.</exception>
		private RequestAttributes GetAttributes(string type)
		{
			RequestAttributes sameTypeRequestAttributes = null;

			lock(requestAttributes.SyncRoot)
			{
				// Hashtable returns null for a missing key instead of throwing, which the check
				// below turns into an exception.
				sameTypeRequestAttributes = (RequestAttributes)requestAttributes[type];
			}

			if(sameTypeRequestAttributes == null)
				throw new ArgumentException("Не найдены атрибуты запроса типа " + type + ".", "type");

			return sameTypeRequestAttributes;
		}

	}
}
