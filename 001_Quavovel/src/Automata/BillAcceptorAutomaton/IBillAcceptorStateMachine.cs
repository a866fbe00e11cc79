namespace Quavovel.Automata.BillAcceptorAutomaton
{
	// ИНТЕРФЕЙС ДЕРЕВА СОСТОЯНИЙ
	// --------------------------
	internal interface IBillAcceptorStateMachine
	{
		// ИНИЦИАЛИЗИРОВАТЬ
		// ----------------
		void Initialize ();

		// РАЗРЕШИТЬ ВОЗМОЖНЫЕ КУПЮРЫ
		// --------------------------
		void Enable (string forbiddenNominals);

		// ЗАПРЕТИТЬ ВОЗМОЖНЫЕ КУПЮРЫ
		// --------------------------
		void Disable ();

		// ВОЗМОЖНЫЕ КУПЮРЫ УСТАНОВЛЕНЫ
		// ----------------------------
		void Enabled ();

		// КУПЮРА ВОЗВРАЩЕНА
		// -----------------
		void ReturnDone ();

		// ВОЗМОЖНЫЕ КУПЮРЫ ЗАПРЕЩЕНЫ
		// --------------------------
		void Disabled ();

		// ПРИНЯТА КУПЮРА
		// --------------
		void BillAccepted (int nominal);

        // СБОЙ АППАРАТНОГО ВЗАИМОДЕЙСТВИЯ НА СТАДИИ ИНИЦИАЛИЗАЦИИ
        // -------------------------
        void InitializationError (string description);

		// СБОЙ АППАРАТНОГО ВЗАИМОДЕЙСТВИЯ
		// -------------------------------
		void DeviceUnavailableError (string description);

		// БАНКНОТА ЗАСТРЯЛА В ЗАХВАТЕ
		// ---------------------------
		void BillJamError ();

		// ЗАГРУЗОЧНЫЙ ЛОТОК ОТКРЫТ
		// ------------------------
		void StackerOpenError ();

		// КАССЕТА ЗАПОЛНЕНА
		// -----------------
		void StackerFullError ();

		// АППАРАТНЫЙ СБОЙ
		// ---------------
		void HardwareError (string description);

		// СБОЙ
		// ----
		void FailureError (string description);

		// КУПЮРА УСПЕШНО ЗАГРУЖЕНА В КАССЕТУ
		// ---------------------------------	
		void StackDone ();
	}
}
