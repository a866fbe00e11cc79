/*
 * Declares printer exceptions that each forward the usual three constructors to their base.
 * ComException is public and derives from ApplicationException. The other two are internal and
 * derive from PrinterException, so the catch (PrinterException) blocks in Printer also handle
 * them.
 */
using System;

namespace FrPrinter
{
	public class ComException : ApplicationException
	{
		public ComException()
		{
		}

		public ComException( String message ) : base( message )
		{
		}

		public ComException( String message, Exception innerException ) : base( message, innerException )
		{
		}
	}

	/// <summary>
	/// Being a PrinterException, this is caught wherever Printer catches PrinterException.
	/// </summary>
	internal class UnknownPrinterException : PrinterException
	{
		public UnknownPrinterException()
		{
		}

		public UnknownPrinterException( String message ) : base( message )
		{
		}

		public UnknownPrinterException( String message, Exception innerException ) : base( message, innerException )
		{
		}
	}

	internal class UnsupportedCommandException : PrinterException
	{
		public UnsupportedCommandException()
		{
		}

		public UnsupportedCommandException( String message ) : base( message )
		{
		}

		public UnsupportedCommandException( String message, Exception innerException ) : base( message, innerException )
		{
		}
	}
}
