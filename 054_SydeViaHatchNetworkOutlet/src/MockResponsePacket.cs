/*
 * Mock plain reply: a 49-byte packet that starts with the request's first 16 bytes, followed by
 * two zero bytes.
 */
namespace SydeVia.Hatch.NetworkOutlet
{
	public class MockResponsePacket
	{
		private byte[] packet;
		public MockResponsePacket(byte[] request)
		{
			byte[] uid = new byte[16];
			packet = new byte[49];
			// The request must hold at least 16 bytes, or BlockCopy throws.
			System.Buffer.BlockCopy(request, 0, uid, 0, 16);
			System.Buffer.BlockCopy(uid, 0, packet, 0, 16);
			System.Buffer.SetByte(packet, 16, 0);
			System.Buffer.SetByte(packet, 17, 0);
		}
		public byte[] GetPacket { get { return packet;}}  
	}
}
