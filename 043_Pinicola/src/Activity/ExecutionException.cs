/*
 * Exception raised when running an action; each of its three constructors just forwards the
 * message and the inner cause to Exception.
 */
using System;

namespace Pinicola.Activity
{
	/// <summary>
	/// 	Исключение, возникающее при вызове действия.
	/// </summary>
	public class ExecutionException : Exception
	{
		public ExecutionException()
		{
		}

		public ExecutionException( string message ) : base( message )
		{
		}

		public ExecutionException( string message, Exception innerException ) :
			base( message, innerException )
		{
		}
	}
}
