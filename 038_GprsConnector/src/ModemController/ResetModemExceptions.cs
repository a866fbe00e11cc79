using System;
using GprsConnector.Exceptions;

namespace GprsConnector.ModemController
{
	/// <summary>
	/// Ошибка программного сброса модема.
	/// </summary>
	public class ResetModemExceptions : GprsException
	{
		public ResetModemExceptions(string message, Exception innerException) : base(message, innerException) {}
	}
}
