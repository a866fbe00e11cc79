/*
 * Simulates a network outlet without touching the network. GetResponse builds its reply through
 * the encrypted mock packet, waits a random whole number of seconds, then may throw SendException
 * instead of returning.
 */
using System;
using log4net;
using log4net.Config;

namespace SydeVia.Hatch.NetworkOutlet
{
	public class MockNetworkOutlet : NetworkOutlet
	{
		public MockNetworkOutlet(
			string server, 
			int port, 
			int timeout, 
			int connectionMaxCount, 
			int socketLifeTime) : 
		base(
			server, 
			port, 
			timeout, 
			connectionMaxCount, 
			socketLifeTime)
		{}
		/// <summary>
		/// Passes 0 as socketLifeTime to the five-argument constructor.
		/// </summary>
		public MockNetworkOutlet(
			string server, 
			int port, 
			int timeout, 
			int connectionMaxCount) : 
		this(
			server, 
			port, 
			timeout, 
			connectionMaxCount,
			0)
		{}
		public override byte[] GetResponse(byte[] request)
		{
			byte[] packet = null;
			packet = GetEncryptedPacket(request);
			Random rand = new Random();
			// Next(0, 10) yields 0 to 9, so the delay is 0 to 9 seconds.
			int SleepFactor = rand.Next(0, 10);
			System.Threading.Thread.Sleep(SleepFactor*1000);
			// The second draw gives 1 to 9, so values 1 and 2 make SendException a 2-in-9 outcome,
			// thrown after the delay.
			SleepFactor = rand.Next(1, 10);
			if (SleepFactor <= 2)
			{
				throw new SendException();
			}
			return packet;
		}
		private byte[] GetEncryptedPacket(byte[] request)
		{
			MockEncryptedResponsePacket p = new MockEncryptedResponsePacket(request);
			return p.GetPacket;
		}
		/// <summary>
		/// Builds the plain mock reply, while GetResponse calls the encrypted variant.
		/// </summary>
		private byte[] GetPacket(byte[] request)
		{
			MockResponsePacket p = new MockResponsePacket(request);
			return p.GetPacket;
		}
	}
}
