using FiniteStateMachine;
using GprsConnector.Automaton;

using log4net;

namespace GprsConnector.ModemController
{
	/// <summary>
	/// Результат выполнения команд.
	/// </summary>
	internal struct Reply
	{
    /// <summary>
    /// Ответ модема.
    /// </summary>
		public string Result;
    /// <summary>
    /// Код ошибки.
    /// </summary>
		public string ErrorCode;
	}
}
