/*
 * Wraps a ManualResetEvent as a named state-machine event. Set raises the handle, records a flag
 * and calls the OnSet hook for subclasses. Reset clears both, and Wait blocks until the handle is
 * set or the timeout passes.
 */
using System.Threading;
using GprsConnector.Automaton;

namespace SydeVia.SolneFen.Automaton
{
	public class AsyncEvents : FiniteStateMachine.BaseEvent, IAsyncEvents
	{
		bool signaled;
		ManualResetEvent signal; 
		public AsyncEvents( string name ) : base( name )
		{
			signaled=false;
			signal = new ManualResetEvent(false);
		}

		protected virtual void OnSet()
		{
		}

		public virtual void Set()
		{
			signaled=true;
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

		public bool Wait( int millisecondsTimeout )
		{
			return signal.WaitOne( millisecondsTimeout, false );
		}

		public bool Signaled
		{
			get {return signaled;}
		}
	}
}
