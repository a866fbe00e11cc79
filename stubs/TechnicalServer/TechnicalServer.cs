// Stand-in for the technical (monitoring) server, which cannot be had here.
// A console program: listens on 127.0.0.1 (port in its first argument, default 8087), takes the Hatch
// communicator's frames (FrameServer.cs: decrypted, the terminal's signature checked), reads each Plume
// 1.01 request (SydeVia.Larus.Plume), prints what the terminal reported and answers as the server does:
// terminal enabled or disabled, and a pending reboot order until the terminal reports that reboot done.
// Orders are typed on standard input, one a line: disable, enable, reboot (quit stops it; at the end of
// input it keeps serving).
// Keys: TechnicalServer.exe.config, <TechnicalServer><PrivateKey> (the server's) and <PublicKey> (the terminal's).
using System;
using System.Net.Sockets;
using System.Threading;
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
			serverKey = FrameServer.ConfigKey("TechnicalServer", "PrivateKey");
			terminalKey = FrameServer.ConfigKey("TechnicalServer", "PublicKey");

			TcpListener listener = FrameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8087, serverKey, terminalKey, delegate(Bundle request, byte[] body)
			{
				Request plume = (Request)new BinaryDeserializer(body).Deserialize(typeof(Request));
				Console.WriteLine("Terminal " + new Guid(request.Subarray(17, 16)) + ", attempt " + request.GetByte(16) + ": " + plume);
				return Answer(plume);
			});
			Console.WriteLine("Technical server listening on " + listener.LocalEndpoint + ". Orders: disable, enable, reboot, quit.");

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
	}
}
