namespace AlriNix
{
	/// <summary>
	/// Signature for events that carry no data: Enabled, StackDone, Disabled, ReturnDone, and the
	/// bill-jam and stacker-open/stacker-full faults.
	/// </summary>
	public delegate void VoidHandler();
	/// <summary>
	/// The nominal argument is the value of the bill that the device counted as accepted.
	/// </summary>
	public delegate void BillAcceptedHandler(int nominal);
	/// <summary>
	/// Signature for faults that come with a text description: initialization, device unavailable,
	/// hardware and general failure.
	/// </summary>
	public delegate void ErrorHandler(string errorDescription);

    /// <summary>
    /// Интерфейс к купюроприемнику.
    /// </summary>
	public interface IBillAcceptor : IBillAcceptorTraits, QuavovelDeviceInterface.IDevice
	{
        /// <summary>
        /// Сброс купюроприемника.
        /// </summary>
		void Reset();
        
        /// <summary>
        /// Разрешает прием купюр.
        /// </summary>
		void AcceptBill();
        
        /// <summary>
        /// Запрещает прием купюр и возвращает все купюры, что нахождятся в приемнике.
        /// </summary>
		void Return();
        
        /// <summary>
        /// Запрещает прием купюр и складывает принятые купюры в стэкер.
        /// </summary>
		void Stack();
        
        /// <summary>
        /// Запрещает прием купюр.
        /// </summary>
		void Disable();

        /// <summary>
        /// Срабатывает, когда прием купюр разрешен.
        /// </summary>
        event VoidHandler Enabled;
        
        /// <summary>
        /// Вызывается в случае успешного завершения операции <see cref="Stack"/>.
        /// </summary>
		event VoidHandler StackDone;
        
        /// <summary>
        /// Вызывается по завершению процесса закрытия купюроприемника.
        /// </summary>
		event VoidHandler Disabled;
        
        /// <summary>
        /// Вызывается когда купюроприемник возвратил купюры из приемника.
        /// </summary>
		event VoidHandler ReturnDone;
        
        /// <summary>
        /// Вызывается когда купюроприемник признал купюру принятой. <see cref="BillAcceptedHandler"/>
        /// </summary>
		event BillAcceptedHandler BillAccepted;


		// обработчики ошибок

        /// <summary>
        /// Генерируется при ошибке инициализации купюроприемника.
        /// </summary>
		event ErrorHandler InitializationError;
        
        /// <summary>
        /// Вызывается когда купюроприемник недоступен.
        /// </summary>
		event ErrorHandler DeviceUnavailableError;
        
        /// <summary>
        /// Вызываестя когда в приемнике застряла купюра.
        /// </summary>
		event VoidHandler BillJamError;
        
        /// <summary>
        /// Вызывается когда крышка стэкера открыта.
        /// </summary>
		event VoidHandler StackerOpenError;
        
        /// <summary>
        /// Вызывается когда стэкер полон.
        /// </summary>
		event VoidHandler StackerFullError;
        
        /// <summary>
        /// Вызывается когда неисправена какая-то аппаратная часть купюроприемника.
        /// </summary>
		event ErrorHandler HardwareError;
        
        /// <summary>
        /// Срабатывает когда у купюроприемника возникла какая-та ошибка.
        /// </summary>
		event ErrorHandler FailureError;
	}


	/// <summary>
	/// Kept separate from IBillAcceptor, which inherits it, so code that only needs the supported
	/// bill values can depend on this interface alone.
	/// </summary>
	public interface IBillAcceptorTraits
	{
        /// <summary>
        /// Купюры с какими номиналами поддерживает купюроприемник.
        /// </summary>
        int[] SupportedNominals { get; }
	}
}
