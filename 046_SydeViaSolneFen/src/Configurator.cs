using System;
using System.Xml;
using CalvaRix;

namespace SydeVia.SolneFen
{
	///<summary>
	///Загрузчик конфигурационных данных плагина
	///</summary>
	public class Configurator
	{
		// константы имен параметоов конфигурации плагина
		const string PurseTagName						=	"PurseNumber";
		/// <summary>
		/// Tag names looked up under the node passed to Load. All four must be present.
		/// </summary>
		const string WaitCardTimeoutTagName				=	"WaitCardTimeout";
		const string AuthorizationTimeoutTagName		=	"AuthorizationTimeout";
		const string CheckCardSamplingTimeTagName		=	"CheckCardSamplingTime";

		// номер кошелька
		byte purseNumber;
		// валюта кошелька
		string currencyCode = "810"; // код валюты 810 - рубль
		// время ожидания карты
		int cardWaitTimeout;
		// время ожидания ввода ПИН
		int pinWaitTimeout;
		// Такт проверки наличия карты
		int checkCardInterval;

		/// <summary>
		/// конструктор объекта конфигурации
		/// </summary>
		public Configurator()
		{
			purseNumber = 1;
			// Defaults for timeouts in seconds, multiplied by 1000 when the timers are set. The
			// check interval is in milliseconds.
			cardWaitTimeout = 10000;
			pinWaitTimeout = 10000;
			checkCardInterval = 500;
		}

		/// <summary>
		/// Чтение настроечных данных плагина из секции конфигурационного файла
		/// </summary>
		/// <param name="node">Секция конфигурационного файла</param>
		public void Load( System.Xml.XmlNode node )
		{
			// считывание данных из XML-вариантов задания параметров
			XmlValueReader xmlValueReader = new XmlValueReader(true);
			
			// One missing or malformed tag aborts the rest. Values read before the failure stay
			// set, and the error is rethrown as an initialization exception, so Initialize stops
			// before the state machine starts.
			try
			{
				// номер кошелька в карте
				XmlNode n = xmlValueReader.GetNode(node, PurseTagName);
				purseNumber = xmlValueReader.GetByteValue(n);

				// время ожидания карты
				n = xmlValueReader.GetNode(node, WaitCardTimeoutTagName);
				cardWaitTimeout = xmlValueReader.GetIntValue(n);

				// время ожидания авторизации
				n = xmlValueReader.GetNode(node, AuthorizationTimeoutTagName);
				pinWaitTimeout = xmlValueReader.GetIntValue(n);

				// интервал такта проверки отсутствия\появления карты
				n = xmlValueReader.GetNode(node, CheckCardSamplingTimeTagName);
				checkCardInterval = xmlValueReader.GetIntValue(n);
			}
			catch ( Exception cnfe )
			{
				throw new CardAcceptorInitializationException("Ошибка чтения настроек плагина", cnfe);
			}

		}


		/// <summary>
		/// Код валюты вырабатывающей кошелеком
		/// </summary>
		public string CurrencyCode
		{
			get { return this.currencyCode; }
		}

		/// <summary>
		/// Номер кошелька в карте c которым работает устройство
		/// </summary>
		public byte PurseNumber
		{
			get { return this.purseNumber; }
		}

		/// <summary>
		/// Время ожидания карты
		/// </summary>
		public int CardWaitTimeout
		{
			get { return this.cardWaitTimeout; }
		}

		/// <summary>
		/// Время ожидания ввода ПИН
		/// </summary>
		public int PinWaitTimeout
		{
			get { return this.pinWaitTimeout; }
		}

		/// <summary>
		/// Интервал времени между проверками присутствия карты
		/// </summary>
		public int CheckCardInterval
		{
			get { return this.checkCardInterval; }
		}
	}
}
