namespace DraroVan
{
	/// <summary>
	/// Класс инкапсулирует соединение драйвера с контроллером для исключения
	/// изложения этих сведений по всему проекту DraroVan.
	/// Класс реализует шаблон Singleton.
	/// </summary>
	internal sealed class Driver
	{
		/// <summary>
		/// The instance is created on first use through Instance and then shared by every state
		/// machine, so all commands go over one driver connection.
		/// </summary>
		private static Driver instance = null;

		/// <summary>
		/// Возвращает единственный экземпляр соединения с драйвером
		/// </summary>
		public static Driver Instance
		{
			get
			{
				if( instance == null )
					instance = new Driver();
				return instance;
			}
		}

		private WBALib.WBADrv driver = new WBALib.WBADrvClass();
		private CommandSender commandSender = new CommandSender( 3 );
		private int denomination;

		private Driver()
		{
		}

		/// <summary>
		/// The port is closed only if it is still open when the instance is collected.
		/// </summary>
		~Driver()
		{
			if( driver.PortOpened )
				driver.ClosePort();
		}

		/// <summary>
		/// Производит открытие COM-порта с параметрами, предусмотренными драйвером.
		/// </summary>
		/// <returns>true, если порт открыт, иначе false.</returns>
		public bool OpenPort()
		{
			return driver.OpenPort();
		}

		/// <summary>
		/// Команды купюроприемнику. Каждая отправляется через commandSender
		/// с повторами; true, если драйвер принял команду.
		/// </summary>
		public bool ReadStatus()
		{
			return commandSender.ExecuteCommand( driver.ReadStatus );
		}

		public bool Enable()
		{
			driver.InhibitStatus = 0;
			return commandSender.ExecuteCommand( driver.WriteInhibitStatus );
		}

		public bool Disable()
		{
			driver.InhibitStatus = 1;
			return commandSender.ExecuteCommand( driver.WriteInhibitStatus );
		}

		public bool Reset()
		{
			return commandSender.ExecuteCommand( driver.Reset );
		}

		public bool Return()
		{
			return commandSender.ExecuteCommand( driver.Return );
		}

		public bool Stack()
		{
			return commandSender.ExecuteCommand( driver.Stack1 );
		}

		public bool Ack()
		{
			return commandSender.ExecuteCommand( driver.Ack );
		}

		/// <summary>
		/// Читает состояние купюроприемника и запоминает код номинала купюры,
		/// находящейся в эскроу (<see cref="Denomination"/>).
		/// </summary>
		public bool GetDenomination()
		{
			if( !commandSender.ExecuteCommand( driver.ReadStatus ) )
				return false;
			denomination = driver.Denomination;
			return true;
		}

		/// <summary>
		/// Возвращает код номинала, с которым можно перейти в состоние
		/// принятия решения (<see cref="!DorriTiaStateMachine.EscrowState">EscrowState</see>).
		/// </summary>
		public int Denomination
		{
			get
			{
				return denomination;
			}
		}

		/// <summary>
		/// Код состояния драйвера после последнего вызова методов
		/// MakeTransaction и MakeService.
		/// </summary>
		public int StatusCode
		{
			get
			{
				return driver.StatusCode;
			}
		}

		/// <summary>
		/// Описание состояния драйвера после последнего вызова методов
		/// MakeTransaction и MakeService.
		/// </summary>
		public string StatusDescription
		{
			get
			{
				return driver.StatusDescription;
			}
		}

		/// <summary>
		/// Код последней транспортной ошибки.
		/// </summary>
		public int ResultCode
		{
			// ResultCode and ResultDescription describe only the last transport error. Read them
			// right after the failed call, before another command is sent.
			get
			{
				return driver.ResultCode;
			}
		}

		/// <summary>
		/// Описание последней транспортной ошибки.
		/// </summary>
		public string ResultDescription
		{
			get
			{
				return driver.ResultDescription;
			}
		}

	}
}
