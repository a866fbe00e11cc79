/*
 * Mock encrypted reply whose constructor ignores the request, leaving the packet null.
 */
namespace SydeVia.Hatch.NetworkOutlet
{
	public class MockEncryptedResponsePacket
	{
		private byte[] packet;
		public MockEncryptedResponsePacket(byte[] request)
		{
			this.packet = null;
		}
		public byte[] GetPacket { get { return packet;}}  
	}
}
