using QuavovelDeviceInterface;

namespace Quavovel.Automata.QuavovelAutomaton
{
	// ИНТЕРФЕЙС ДЕРЕВА СОСТОЯНИЙ
	// --------------------------
	internal interface IQuavovelStateMachine
	{
        // ИНИЦИАЛИЗИРОВАТЬ
		// ----------------
		void Initialize ();

        // ОТОБРАЗИТЬ ИНФОРМАЦИЮ
        // ---------------------
        void Inform();

        // ПРИЕМНОЕ УСТРОЙСТВО ПОДКЛЮЧЕНО
        // ------------------------------
        void InterfaceConnected();

        // НАЧАТЬ СЕАНС
        // ------------
        void BeginSession ();

		// ЗАВЕРШИТЬ СЕАНС
		// ---------------
		void EndSession ();

		// РАЗРЕШИТЬ ПРИЕМ КУПЮР
		// ---------------------
		void EnableBillAcceptor (string forbiddenNominals);

		// ЗАПРЕТИТЬ ПРИЕМ КУПЮР
		// ---------------------
		void DisableBillAcceptor ();

		// НАПЕЧАТАТЬ ЧЕК
		// ---------------
		void PrintCheck (string type, string parameters);

        // создать заявку
        // --------------
		void CreateRequest (string type, string parameters);

		// ВЫПОЛНИТЬ ОБРАЩЕНИЕ К ВСПОМОГАТЬЕЛЬНОМУ УСТРОЙСТВУ
		// ---------------------------------------------------
		void CallSimpleDevice (string name, string parameters);

		// УСТРОЙСТВО ПРИЕМА КУПЮР ИНИЦИАЛИЗИРОВАНО
		// ----------------------------------------
		void BillAcceptorInitialized ();

		// УСТРОЙСТВО ПРИЕМА КУПЮР СБОЙНО
		// ------------------------------
		void BillAcceptorError ();

		// ОШИБКА ПРИЕМА КУПЮР УСТРАНЕНА
		// -----------------------------
		void BillAcceptorResolved ();

		// РАСПОЗНАТА КУПЮРА
		// -----------------
		bool BillRecognized (int nominal);

		// НАЧАЛСЯ ПРИЕМ КУПЮРЫ
		// --------------------
		void BillAcceptanceStarted ();

		// КУПЮРА ПРИНЯТА
		// --------------
		void BillAccepted (int nominal);

		// КУПЮРА ВОЗВРАЩЕНА
		// -----------------
		void BillReturned ();

		// ИНКАССАЦИЯ
		// ----------
		void Collect ();

		// ОШИБКА ПРИНТЕРА
		// ---------------
		void PrinterError (string description);

		// В ПРИНТЕРЕ МАЛО БУМАГИ
		// ----------------------
		void LowPaper ();

		// В ПРИНТЕРЕ НЕТ БУМАГИ
		// ---------------------
		void NoPaper ();

		// ЧЕК ОТПЕЧАТАН
		// -------------
		void CheckPrinted ();

		// ПОДВЕРСТАН БУФЕР ДЛЯ КЛЮЧЕЙ ОПЛАТЫ
		// ----------------------------------
		void PaymentBufferAvailable ();

		// ЗАПРОС НА ПАУЗУ
		// ---------------
		void PauseRequest ();

		// ЗАПРОС НА ВОЗОБНОВЛЕНИЕ РАБОТЫ
		// ------------------------------
		void ResumeRequest ();

		// ЗАПРОС НА ПЕРЕЗАГРУЗКУ
		// ----------------------
		void RebootRequest ();

		// ЗАПРОС НА ПРИЕМ БАНКОВСКОЙ КАРТЫ
		// --------------------------------
		void AcceptCard (int amount);

		// ПЕРЕМЕШЕНИЕ БАНКОВСКОЙ КАРТЫ ИНИЦИИРОВАНО
		// ----------------------------------------
		void CardAccepted (string cardId, string operationId);

		// ОШИБКА УСТРОЙСТВА УПРАВЛЕНИЯ КАРТАМИ
		// ------------------------------------
		void CardAcceptorError (string message);

		// ЗАПРОС НА СПИСАНИЕ
		// ------------------
		void ChargeCard (int amount);

		// СПИСАНИЕ ИНИЦИИРОВАНО
		// ---------------------
		void CardCharged (string cardId, string operationId);

		// КАРТА ПОДКЛЮЧЕНА
		// ----------------
		void CardEnabled (string cardId);

		// ЗАПРОС НА ЧТЕНИЕ ЗНАЧЕНИЯ
		// -------------------------
		void GetBalance ();

		// ОБРАЩЕНИЕ УСТРОЙСТВА УПРАВЛЕНИЯ КАРТОЙ ИНИЦИИРОВАНО
		// ---------------------------------------------------
		void CardValueResponse (string cardId, int result);

		// ЗАПРОС АВТОРИЗАЦИИ НА ОБРАЩЕНИЕ К КАРТЕ
		// ---------------------------------------
		void CardAuthorizationRequest();

		// ЗАПРОС НА ПОЛУЧЕНИЕ КАРТЫ
		// -------------------------
		void GetCard ();

		// ЗАПРОС НА ВЫДАЧУ КАРТЫ
		// -----------------------
		void EjectCard ();

		// УСТРОЙСТВО ГОТОВО
		// ------------------
		void CardAcceptorReady ();

		// ЗАПРОС НА ПЕЧАТЬ ОТЧЕТА
		// -----------------------
		void PrintReport ();

		// ОТКРЫТА ДВЕРЬ
		// -------------
		void SensorDoorOpen ();

		// ВМЕШАТЕЛЬСТВО ФИЗИЧЕСКИМ ВОЗДЕЙСТВИЕМ
		// -------------------------------------
		void SensorTilt ();

		// ЗАПРОС НА ПЕРЕЗАПУСК УСТРОЙСТВА
		// -------------------------------
		void ResetRequest (IDevice[] device);

		// ПЕРЕЗАПУСК ВЫПОЛНЕН
		// -------------------
		void ResetDone (IDevice[] devices);

		// ПЕРЕЗАПУСТИТЬ ПЕЧАТЬ
		// --------------------
		void ResetPrinter ();

		// ПЕРЕЗАПУСТИТЬ СОЕДИНИТЕЛЬ
		// -------------------------
		void ResetConnector ();

		// ПЕРЕЗАПУСТИТЬ ПРИЕМНИК КУПЮР
		// ----------------------------
		void ResetBillAcceptor ();

		// ПЕРЕЗАПУСТИТЬ УСТРОЙСТВО УПРАВЛЕНИЯ КАРТАМИ
		void ResetCardAcceptor ();

        // ПЕРЕЗАПУСТИТЬ ВСПОМОГАТЕЛЬНОЕ УСТРОЙСТВО
        void ResetSimpleDevice (string deviceName);

		// РАЗРЕШИТЬ ПЕРЕЗАГРУЗКУ
		void EnableReset (DeviceType deviceType);

		// ЗАПРЕТИТЬ ПЕРЕЗАГРУЗКУ
		void DennyReset (DeviceType deviceType);

        // ОТКРЫТЬ ДВЕРЬ
        // -------------
        void UnlockDoor ();
    }
}
