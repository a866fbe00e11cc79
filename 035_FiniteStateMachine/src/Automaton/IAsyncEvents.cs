using System.Threading;

namespace GprsConnector.Automaton
{
	/// <summary>
	/// Interface for custom events.
	/// </summary>
	public interface IAsyncEvents
	{
		/// <summary>
		/// Sets the event signal.
		/// </summary>
		void Set ();

  /// <summary>
		/// Resets the event signal.
		/// </summary>
		void Reset();

		/// <summary>
		/// Waits infinite for the event signal.
		/// </summary>
		/// <returns>On error or when reset <value>false</value>,
		/// otherwise <value>true</value>. </returns>
		bool Wait();
		/// <summary>
		/// Waits for the event signal with a timeout.
		/// </summary>
		/// <param name="millisecondsTimeout">Timeout value.</param>
		/// <returns>On error or when reset or timeout <value>false</value>, 
		/// otherwise <value>true</value>.</returns>
		bool Wait(int millisecondsTimeout);
  /// <summary>
		///  Gets reset status  event signal.
		/// </summary>
		bool Signaled
		{
			// In AsyncEvents, this reflects the last Set or Reset call, updated alongside the wait
			// handle.
			get;
		}
	}
}
