// Part of the technical server stand-in, also used by the payment server stand-in (stubs/PaymentServer):
// the server end of the Hatch communicator (052-055). Listens on 127.0.0.1; each connection carries one
// frame (2-byte base-255 length, then the blob), which is decrypted and its signature checked with the
// server's key and the terminal's. The plain packet (session, attempt, sender, receiver: 49 bytes, then the
// body) goes to the server's answer; the reply echoes the session and attempt, then the status (1 when the
// body cannot be read) and the answer's body, encrypted and framed the same way.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using SydeVia.Hatch.Common;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.Hatch.Cryptography;

namespace TechnicalServer
{
	/// <summary>The reply's body to a request's body; a DeserializeException refuses the request.</summary>
	public delegate byte[] FrameAnswer(Bundle request, byte[] body);

	public static class FrameServer
	{
		/// <summary>A key of the program's config: configuration/section/name/RSAKeyValue.</summary>
		public static RsaEncryptor ConfigKey(string section, string name)
		{
			XmlDocument config = new XmlDocument();
			config.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
			return new RsaEncryptor(new Key(config.SelectSingleNode("configuration/" + section + "/" + name + "/RSAKeyValue").OuterXml));
		}

		/// <summary>Starts listening on 127.0.0.1:port and serves each connection on the thread pool.</summary>
		public static TcpListener Start(int port, RsaEncryptor serverKey, RsaEncryptor terminalKey, FrameAnswer answer)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread acceptor = new Thread(delegate()
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(delegate { Serve(client, serverKey, terminalKey, answer); });
				}
			});
			acceptor.IsBackground = true;
			acceptor.Start();
			return listener;
		}

		private static void Serve(TcpClient client, RsaEncryptor serverKey, RsaEncryptor terminalKey, FrameAnswer answer)
		{
			try
			{
				using (client)
				{
					NetworkStream stream = client.GetStream();
					byte[] size = ReadExactly(stream, 2);
					byte[] blob = ReadExactly(stream, size[0] * 255 + size[1]);
					byte[] packet;
					try
					{
						packet = new Encryptor(serverKey).Decrypt(blob, terminalKey);
					}
					catch (SignatureException)
					{
						Console.WriteLine("Refused a request: wrong key or signature.");
						return;
					}
					Bundle request = new Bundle(packet);
					byte error = 0;
					byte[] body = new byte[0];
					try
					{
						body = answer(request, packet.Length > 49 ? request.Subarray(49, packet.Length) : new byte[0]);
					}
					catch (DeserializeException ex)
					{
						Console.WriteLine("Refused an unreadable request: " + ex.Message);
						error = 1;
					}
					Bundle reply = new Bundle();
					reply.Append(request.Subarray(0, 17));
					reply.Append(error);
					reply.Append(body);
					byte[] encrypted = new Encryptor(serverKey).Encrypt(reply.ToByteArray(), terminalKey);
					stream.Write(new byte[] { (byte)(encrypted.Length / 255), (byte)(encrypted.Length % 255) }, 0, 2);
					stream.Write(encrypted, 0, encrypted.Length);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Connection failed: " + ex.Message);
			}
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] data = new byte[count];
			for (int read = 0, got; read < count; read += got)
			{
				got = stream.Read(data, read, count - read);
				if (got == 0)
				{
					throw new EndOfStreamException();
				}
			}
			return data;
		}
	}
}
