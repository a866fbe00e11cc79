/*
 * Wraps a ManualResetEvent that stays signaled until Reset and mirrors its state in a flag. Set
 * raises the signal, then calls the OnSet hook, which ConnectorEvents overrides to register the
 * instance.
 */
using System.Threading;

using FiniteStateMachine;

namespace GprsConnector.Automaton
{
	/// <summary>
	/// 	Событие с сигнальным состоянием, которое можно ожидать.
	/// </summary>
	public class AsyncEvents : BaseEvent,IAsyncEvents
	{
		private bool signaled;
		private ManualResetEvent signal;

  public AsyncEvents(string name) : base(name)
		{
  signaled = false;
  signal = new ManualResetEvent(false);
		}

		virtual protected void OnSet()
	{
	}
		public virtual void Set()
	{
  signaled = true;
  signal.Set();
  OnSet();
 }
  public void Reset()
	{
  signal.Reset();
  signaled=false;
	}

  public bool Wait()
	{
  return signal.WaitOne();
	}
  public bool Wait(int millisecondsTimeout)
	{
  return signal.WaitOne(millisecondsTimeout,false);
	}

  public bool Signaled
	{
		get
		{
   // Reads the flag, not the wait handle.
   return  signaled; 
		}
	}

}
}
