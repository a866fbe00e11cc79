// Stand-in for the payment server, which cannot be had here.
// A console program: listens on 127.0.0.1 (port in its first argument, default 8088) for the Hatch
// communicator's frames (the technical server stand-in's FrameServer: decrypted, the terminal's signature
// checked) and reads the payment messages of both kinds by their first two bytes, payment type and
// operation: customizable payments (050: 4/0 create, 4/1 check) and mobile payments (058: 1/3 create,
// 1/4 check). It keeps the payments it was sent by key; each stays in progress for the processing time
// (second argument, seconds, default 5) and has then succeeded. A payment is answered with its state, a
// check with the state of the payment of its key (an unknown key: the error state); another message is
// refused. It prints each message and its answer, and runs until it is stopped (Ctrl+C).
// Keys: PaymentServer.exe.config, <PaymentServer><PrivateKey> (the server's) and <PublicKey> (the terminal's).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using SydeVia.Hatch.Common;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.CustomizablePayment.Messages;
using SydeVia.MobilePayment.Messages;
using TechnicalServer;
using CustomizableState = SydeVia.CustomizablePayment.State.PaymentState;
using MobileState = SydeVia.MobilePayment.State.PaymentState;

namespace PaymentServer
{
	public class Program
	{
		/// <summary>The payments by key, with the time each has succeeded.</summary>
		private static readonly Dictionary<string, DateTime> payments = new Dictionary<string, DateTime>();
		private static TimeSpan processing;

		public static void Main(string[] args)
		{
			processing = TimeSpan.FromSeconds(args.Length > 1 ? int.Parse(args[1]) : 5);
			TcpListener listener = FrameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8088,
				FrameServer.ConfigKey("PaymentServer", "PrivateKey"), FrameServer.ConfigKey("PaymentServer", "PublicKey"), Answer);
			Console.WriteLine("Payment server listening on " + listener.LocalEndpoint + ", payments processed in " + processing.TotalSeconds + " s.");
			Thread.Sleep(Timeout.Infinite);
		}

		private static byte[] Answer(Bundle request, byte[] body)
		{
			BinaryDeserializer reader = new BinaryDeserializer(body);
			switch (body.Length < 2 ? -1 : body[0] << 8 | body[1])
			{
				case 0x0400:
					CreatePaymentRequest payment = (CreatePaymentRequest)reader.Deserialize(typeof(CreatePaymentRequest));
					Console.WriteLine("Customizable payment " + payment.Key + ", attempt " + request.GetByte(16) + ": " + payment.NetSum + " ("
						+ payment.GrossSum + " paid) to provider " + payment.ServiceProvider + ", content '" + payment.Content + "'.");
					Keep(payment.Key);
					return CustomizableReply(payment.Key);
				case 0x0401:
					return CustomizableReply(((CheckPaymentRequest)reader.Deserialize(typeof(CheckPaymentRequest))).Key);
				case 0x0103:
					CreatePaymentMessage mobilePayment = (CreatePaymentMessage)reader.Deserialize(typeof(CreatePaymentMessage));
					Console.WriteLine("Mobile payment " + mobilePayment.Key + ", attempt " + request.GetByte(16) + ": " + mobilePayment.NetSum + " ("
						+ mobilePayment.GrossSum + " paid) to provider " + mobilePayment.ServiceProvider + ", phone " + mobilePayment.PhoneNumber + ".");
					Keep(mobilePayment.Key);
					return MobileReply(mobilePayment.Key);
				case 0x0104:
					return MobileReply(((CheckPaymentMessage)reader.Deserialize(typeof(CheckPaymentMessage))).Key);
				default:
					throw new DeserializeException("Not a payment message.");
			}
		}

		private static void Keep(string key)
		{
			lock (payments)
			{
				// A payment sent again (a retry) keeps its first time.
				if (!payments.ContainsKey(key))
				{
					payments[key] = DateTime.Now + processing;
				}
			}
		}

		private static T StateOf<T>(string key, T error, T inProgress, T succeeded)
		{
			lock (payments)
			{
				DateTime done;
				if (!payments.TryGetValue(key, out done))
				{
					return error;
				}
				return DateTime.Now < done ? inProgress : succeeded;
			}
		}

		private static byte[] CustomizableReply(string key)
		{
			CustomizableState state = StateOf(key, CustomizableState.ERROR, CustomizableState.IN_PROGRESS, CustomizableState.SUCCEEDED);
			Console.WriteLine("Customizable payment " + key + ": " + state);
			return Serialize(new Response(key, state));
		}

		private static byte[] MobileReply(string key)
		{
			MobileState state = StateOf(key, MobileState.Error, MobileState.InProgress, MobileState.Succeeded);
			Console.WriteLine("Mobile payment " + key + ": " + state);
			return Serialize(new ResponseMessage(key, state));
		}

		private static byte[] Serialize(object message)
		{
			BinarySerializer serializer = new BinarySerializer();
			serializer.Serialize(message);
			return serializer.ToArray();
		}
	}
}
