using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия Call: имя вызываемого обработчика.
	/// </summary>
	internal class CallParams
	{
		private string handlerName = String.Empty;

		public CallParams()
		{
		}

		public string HandlerName
		{
			get { return handlerName; }
			set { handlerName = value; }
		}

		public void Clear()
		{
			handlerName = String.Empty;
		}
	}
}
