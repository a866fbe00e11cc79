// Stand-in for the technical (monitoring) server, which cannot be had here.
// A console program: listens on 127.0.0.1 (port in its first argument, default 8087), reads the Hatch
// communicator's frames (2-byte base-255 length, then the blob), decrypts them and checks the terminal's
// signature (SydeVia.Hatch.Cryptography), reads each Plume 1.01 request (SydeVia.Larus.Plume), prints what
// the terminal reported and answers as the server does: terminal enabled or disabled, and a pending reboot
// order until the terminal reports that reboot done. Orders are typed on standard input, one a line:
// disable, enable, reboot (quit stops it; at the end of input it keeps serving).
// Keys: TechnicalServer.exe.config, <TechnicalServer><PrivateKey> (the server's) and <PublicKey> (the terminal's).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using SydeVia.Hatch.Common;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.Hatch.Cryptography;
using SydeVia.Larus.Plume.Plume101;

namespace TechnicalServer
{
	public class Program
	{
		private static RsaEncryptor serverKey;
		private static RsaEncryptor terminalKey;
		private static bool terminalEnabled = true;
		private static Guid pendingReboot = Guid.Empty;
		private static readonly object orders = new object();

		public static void Main(string[] args)
		{
			XmlDocument config = new XmlDocument();
			config.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
			serverKey = new RsaEncryptor(new Key(config.SelectSingleNode("configuration/TechnicalServer/PrivateKey/RSAKeyValue").OuterXml));
			terminalKey = new RsaEncryptor(new Key(config.SelectSingleNode("configuration/TechnicalServer/PublicKey/RSAKeyValue").OuterXml));

			TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 8087);
			listener.Start();
			Console.WriteLine("Technical server listening on " + listener.LocalEndpoint + ". Orders: disable, enable, reboot, quit.");
			Thread acceptor = new Thread(delegate()
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
				}
			});
			acceptor.IsBackground = true;
			acceptor.Start();

			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				lock (orders)
				{
					switch (line.Trim())
					{
						case "disable": terminalEnabled = false; Console.WriteLine("Order: terminal disabled."); break;
						case "enable": terminalEnabled = true; Console.WriteLine("Order: terminal enabled."); break;
						case "reboot": pendingReboot = Guid.NewGuid(); Console.WriteLine("Order: reboot " + pendingReboot + "."); break;
						default: Console.WriteLine("Unknown order '" + line + "'."); break;
					}
				}
			}
			if (line == null)
			{
				Thread.Sleep(Timeout.Infinite);
			}
		}

		private static void Serve(TcpClient client)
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
						Request plume = (Request)new BinaryDeserializer(packet.Length > 49 ? request.Subarray(49, packet.Length) : new byte[0]).Deserialize(typeof(Request));
						Console.WriteLine("Terminal " + new Guid(request.Subarray(17, 16)) + ", attempt " + request.GetByte(16) + ": " + plume);
						body = Answer(plume);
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

		private static byte[] Answer(Request request)
		{
			Response response = new Response();
			lock (orders)
			{
				foreach (RequestItem item in request)
				{
					InformationRequestItem information = item as InformationRequestItem;
					int index = information == null ? -1 : information.IndexOf(InformationType.RebootCompleted);
					if (index >= 0 && ((RebootCompletedInformationItem)information[index]).RebootId == pendingReboot)
					{
						Console.WriteLine("Reboot " + pendingReboot + " done.");
						pendingReboot = Guid.Empty;
					}
				}
				response.TerminalEnabled = terminalEnabled;
				if (pendingReboot != Guid.Empty)
				{
					RebootResponseItem reboot = new RebootResponseItem();
					reboot.RebootId = pendingReboot;
					response.Add(reboot);
				}
			}
			BinarySerializer serializer = new BinarySerializer();
			serializer.Serialize(response);
			return serializer.ToArray();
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
