using System;

namespace IxteFen
{
	/// <summary>
	///The exception that is thrown when a configuration fail happens.
	///This happens when configuration data is not correct.
	/// </summary>
	public class PaymentServerInitializationException: System.ApplicationException
	{
		///<summary>Initializes a new instance of the exception class.
		///</summary>
		public PaymentServerInitializationException() {}
		
		///<summary>Initializes a new instance of the exception class with
		///a specified error message.
		///</summary>
		///<param name="message">The message that describes the error.
		///</param>
		public PaymentServerInitializationException(string message):base(message){}
		
		///<summary>Initializes a new instance of the exception class with
		///a specified error message and a reference to the inner exception that
		///is the cause of this exception.
		///</summary>
		///<param name="message">The error message that explains the reason for the
		///exception.</param>
		///<param name="innerException">The exception that is the cause of the current
		///exception. if the inner exception parameter is not a null reference, 
		///the current exception is raise in a catch block that handles the inner exception.
		///</param>
		public PaymentServerInitializationException(string message,Exception innerException):
			base(message, innerException){}		
	}

	/// <summary>
	///The exception that is thrown when a request type that is not supported
	/// by the QuavovelPaymentServer is send. This exception occurs when 
	/// the casting of a request to a message is not done because the RequestId is
	/// not found in outgoingResponse List.
	/// </summary>
	public class UnsupportedRequestException: System.ApplicationException
	{
		///<summary>Initializes a new instance of the exception class.
		///</summary>
		public UnsupportedRequestException() {}
		
		///<summary>Initializes a new instance of the exception class with
		///a specified error message.
		///</summary>
		///<param name="message">The message that describes the error.
		///</param>
		public UnsupportedRequestException(string message):base(message){}
		
		///<summary>Initializes a new instance of the exception class with
		///a specified error message and a reference to the inner exception that
		///is the cause of this exception.
		///</summary>
		///<param name="message">The error message that explains the reason for the
		///exception.</param>
		///<param name="innerException">The exception that is the cause of the current
		///exception. if the inner exception parameter is not a null reference, 
		///the current exception is raise in a catch block that handles the inner exception.
		///</param>
		public UnsupportedRequestException(string message,Exception innerException):
			base(message, innerException){}		
	}

	///<summary>
	///Exception that is thrown when the casting of an request to a message fail, without
	///reason.
	///</summary>
	///<remarks>
	///This exception differs from PaymentServerInitializationException and 
	///UnsupportedRequestException, which are also thrown when the casting fails, but a specific 
	///cause is detected. The PaymentServerInitializationException is thrown when a configuration fail 
	///happens. The UnsupportedRequestException is thrown when the RequestId is not found in 
	///the outgoingResponse List.
	///</remarks>
	public class PaymentServerRequestCastException: System.ApplicationException
	{
		/// <summary>Initializes a new instance of the 
		/// PaymentServerRequestCastException class.
		/// </summary>
		public PaymentServerRequestCastException() {}

		/// <summary>Initializes a new instance of the PaymentServerRequestCastException
		/// class with a specified error message.
		/// </summary>
		///<param name="message">Message that describes the error.</param>
		public PaymentServerRequestCastException(string message):base(message){}
		
		/// <summary>Initializes a new instance of the PaymentServerRequestCastException
		/// class with a specified error message and a reference to the inner exception that
		/// is the cause of this exception.
		/// </summary>
		///<param name="message">Message that describes the error.</param>
		///<param name="innerException">The inner exception that is thrown.</param>
		public PaymentServerRequestCastException(string message,Exception innerException):
			base(message, innerException){}		

	}
}
