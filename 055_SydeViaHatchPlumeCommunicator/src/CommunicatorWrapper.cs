/*
 * Wraps a Communicator so that its two request calls run one at a time, and re-raises the
 * communicator's buffer-state notification as the wrapper's own event.
 */
using System.Threading;
using SydeVia.Hatch.PlumeCommunicator;

namespace SydeVia.Hatch.PlumeCommunicator
{
	public class CommunicatorWrapper
	{
		private Communicator communicator;

		/// <summary>
		/// Because the mutex is static, it serializes calls from every wrapper in the process, even
		/// around different communicators; reads of BufferSize take no lock.
		/// </summary>
		static Mutex mutex = new Mutex();

		public CommunicatorWrapper (Communicator communicator)
		{
			this.communicator = communicator;
			communicator.PacketBufferStateChangedEvent += 
				new PacketBufferStateChangedHandler(OnPacketBufferStateChangedEvent);
		}
	
		public byte[] CastRequest(byte[] parcel)
		{
			mutex.WaitOne();
			try
			{
				return communicator.CastRequest(parcel);
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		public void BufferedCastRequest(byte[] parcel)
		{
			mutex.WaitOne();
			try
			{
				communicator.BufferedCastRequest(parcel);
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		public long BufferSize
		{
			get
			{
				return communicator.BufferSize;
			}
		}

		private void OnPacketBufferStateChangedEvent()
		{
			if (PacketBufferStateChangedEvent != null)
			{
				// Signal to observers.
				PacketBufferStateChangedEvent();
			}
		}

		public event PacketBufferStateChangedHandler PacketBufferStateChangedEvent;
	}
}
