namespace GprsConnector.ModemController
{
    /// <summary>
    /// Regular expressions for parsing modem replies. Group ERROR captures the text after "ERROR:";
    /// otherwise the trailing status line is captured, and RESULT takes the payload between the
    /// command prefix and OK.
    /// </summary>
    class ATCodes
    {
        /*
         * Хотелось бы обратить внимание на некоторые особенности модема, реагирующие в случаи выполнения
         * определенных команд. 
         * 
         * 1. В случаи выполнения команды: AT+CPIN="PinCode"
         * если при проверки пинкода модем вернет результат AT+CPIN?: RESULT: READY и ERROR: не обнаружен,
         * то это означает, что SIM карта залочена на заводе, другими словами ЗАГЛУШКА.
         * Либо при проверки пинкода модем вернет результат AT+CPIN?: RESULT: READY и ERROR: обнаружен,
         * что не удивительно, так как по умолчанию SIM карта не имеет пинкода, и не заблокировна. 
         *
         * 2. В случаи выполнения команды: AT+CPIN="PinCode"
         * если после этой команды вы выполните команду AT+CPIN запрос можно будет не выполнять, так как,
         * для выполнения этой команды требуется заполнить поле PIN
         * SIM карта уже не раз помогающая на станции требует другой команды чтобы ее разлочить),
         * В противоположном случаи, если после выполнения команды: 
         * AT+CPIN="PinCode" вы обратитесь к модему с запросом AT+CPIN (как в нетбуке, например врукопашную) - у вас 
         * получиться результат, что SIM карта залочена на завода-изготовителе, даже если перед этим вы выполнили команды
         * AT+CPIN="PinCode" AT+CPIN? и результат вернула SIM карта разлоченная и требующая пинкод.
         */

        /// <summary>
        /// Выполнение или установка состояние пинкода SIM-карты.
        /// </summary>
        public static string CPIN =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<=(?<RESULT>(?<=CPIN:\s+).+(?=\s+OK))\s+).+))";

        /// <summary>
        /// Управление режимом отображения ECME ошибок. 
        /// Буквально CEER переводиться как: расширеный сброс отчета,
        /// причину которого можно получить при обращении к модему.
        /// В отчете в модем приходит код означающий причину полседнего 
        /// неудачного дозвона.
        /// Можно проверить подставив параметр = 2 в команду: AT+CEER.
        /// СEER - работает только в соединении с голосовой свзью (модем становиться нетбуком?),
        /// в соединении с интернетом не работает!
        /// </summary>
        public static string CMEE =
            @"(?<ERROR>OK)(?<RESULT>)";

		/// <summary>
		/// Запрос серийного номера
		/// </summary>
		public static string GSN =
            @"(?<ERROR>(?<=(?<RESULT>(?=\d).+(?=\s+OK))\s+).+)";

		/// <summary>
		/// Определение модели модема.
		/// </summary>
		public static string ATI =
            @"(?<ERROR>((?<=(?<RESULT>.+(?=\s+OK))\s+).+))";

        /// <summary>
        /// Получает ID SIM-карты.
        /// </summary>
        public static string SCID =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<=(?<RESULT>(?<=\^SCID:\s+).+(?=\s+OK))\s+).+))";

        /// <summary>
        /// Выбор и идентификации сети оператора.
        /// </summary>
        public static string COPS =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<=(?<RESULT>(?<=\+COPS:\s+).+(?=\s+OK))\s+).+))";
        /// <summary>
        /// Signal-quality reply: RESULT holds the text after "+CSQ:" up to OK.
        /// </summary>
        public static string CSQ =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<=(?<RESULT>(?<=\+CSQ:\s+).+(?=\s+OK))\s+).+))";
        /// <summary>
        /// Управление функциональностью модема. (Вкл. выкл. сон)
        /// </summary>
        public static string CFUN =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<RESULT>OK)))";
        /// <summary>
        /// Ввод PIN-карты
        /// </summary>
        public static string ENTERPIN =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<RESULT>OK)))";
        /// <summary>
        /// RESULT holds the text after "SPIC:" up to OK, or ERROR holds the error text.
        /// </summary>
        public static string SPIC =
            @"(?<ERROR>(?(?<=ERROR:\s+).+" +
            @"|(?<=(?<RESULT>(?<=SPIC:\s+).+(?=\s+OK))\s+).+))";
        
        /// <summary>
        /// Включение/выключение услуги GPRS
        /// </summary>
        public static string CGATT =
            @"(?<ERROR>^ERROR|(?<RESULT>OK)|(?<=ERROR:\s+).+)";
        /// <summary>
        /// Same shape as ATI: any text followed by OK becomes RESULT.
        /// </summary>
        public static string GMM =
            @"(?<ERROR>((?<=(?<RESULT>.+(?=\s+OK))\s+).+))";

        /// <summary>
        /// The group name here is "Result", not "RESULT"; group names are case-sensitive, so code
        /// that looks up RESULT will not find it.
        /// </summary>
        public  static string CPOWD =
            @"(?<Result>POWER\sDOWN)(?<ERROR>w*)";
    }
}
