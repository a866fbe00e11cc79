/*
 * Tests the Hatch Communicator against FrameListener servers on the loopback address, and tests
 * its file-based PacketBuffer on its own. Each test gets a fresh temporary folder for the buffer
 * files, which Dispose deletes, and one terminal id that the servers check. A server's handler
 * receives each packet and answers with a reply built by Reply, whose status byte decides success
 * or failure. The tests cover synchronous requests, buffered requests sent once a server appears,
 * refused packets moved aside, and the buffer being read back after a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SydeVia.Hatch.Cryptography;
using SydeVia.Hatch.PlumeCommunicator;
using SydeVia.Hatch.PlumeCommunicator.FileBasedPacketBuffer;
using Xunit;

namespace Hatch.Tests
{
    public class CommunicatorTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance its own folder, so buffer files from different tests
        /// never mix.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "hatch-tests-" + Guid.NewGuid());
        /// <summary>
        /// Both sides use the same key, except in the test that gives the server the mismatching
        /// "PublicKey".
        /// </summary>
        private readonly RsaEncryptor key = FrameListener.ShippedKey("PrivateKey");
        private readonly Guid terminal = Guid.NewGuid();
        /// <summary>
        /// Read by the delegate passed to each Communicator; setting it to false makes the network
        /// look unavailable.
        /// </summary>
        private bool networkAvailable = true;

        public CommunicatorTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private Communicator CreateCommunicator(int port)
        {
            // Buffer files are named with the "Larus_" prefix inside the test folder, as in
            // "Larus_Packet_" plus the packet id.
            return new Communicator(delegate { return networkAvailable; }, Guid.NewGuid(), terminal, Guid.Empty,
                key, key, "127.0.0.1", port, 5, 1, Path.Combine(folder, "Larus_"));
        }

        /// <summary>
        /// The server's answer to a packet: its session and attempt echoed, the status, then the body.
        /// </summary>
        private static byte[] Reply(byte[] packet, byte status, string body)
        {
            // Copies the first 17 bytes of the packet, the session and the attempt, then adds the
            // status byte and the ASCII body.
            List<byte> reply = new List<byte>(new ArraySegment<byte>(packet, 0, 17));
            reply.Add(status);
            reply.AddRange(Encoding.ASCII.GetBytes(body));
            return reply.ToArray();
        }

        [Fact]
        public void SynchronousRequestGetsTheAnswerOrARequestCastException()
        {
            // Captured by the server's delegate, so changing it changes the status of the replies
            // that follow.
            byte status = 0;
            using (FrameListener server = new FrameListener(0, key, key, delegate(byte[] packet)
            {
                // The terminal id sits in bytes 17 to 32, and the body starts at offset 49.
                Assert.Equal(terminal, new Guid(new ArraySegment<byte>(packet, 17, 16).ToArray()));
                return Reply(packet, status, "pong:" + Encoding.ASCII.GetString(packet, 49, packet.Length - 49));
            }))
            {
                Communicator communicator = CreateCommunicator(server.Port);
                Assert.Equal("pong:ping", Encoding.ASCII.GetString(communicator.CastRequest(Encoding.ASCII.GetBytes("ping"))));

                // A nonzero status, an unavailable network, a server using the other key, and a
                // port with nothing listening each make CastRequest throw RequestCastException.
                status = 1;
                Assert.Throws<RequestCastException>(delegate { communicator.CastRequest(new byte[1]); });
                status = 0;
                networkAvailable = false;
                Assert.Throws<RequestCastException>(delegate { communicator.CastRequest(new byte[1]); });
            }
            using (FrameListener wrongKey = new FrameListener(0, key, FrameListener.ShippedKey("PublicKey"), delegate(byte[] packet) { return Reply(packet, 0, ""); }))
            {
                networkAvailable = true;
                Assert.Throws<RequestCastException>(delegate { CreateCommunicator(wrongKey.Port).CastRequest(new byte[1]); });
            }
            Assert.Throws<RequestCastException>(delegate { CreateCommunicator(Service.Tests.ServiceHarness.FreePort()).CastRequest(new byte[1]); });
        }

        [Fact]
        public void BufferedRequestWaitsForTheServerAndIsDeliveredOnce()
        {
            // A free port with no listener yet, so the first sends cannot get through.
            int port = Service.Tests.ServiceHarness.FreePort();
            Communicator communicator = CreateCommunicator(port);
            ManualResetEvent sent = new ManualResetEvent(false);
            communicator.PacketSendEvent += delegate { sent.Set(); };

            Guid id = communicator.SendAsyncRequest(Encoding.ASCII.GetBytes("door open"));
            // The packet stays buffered, in memory and in a file, while no server answers.
            Assert.False(sent.WaitOne(1500));
            Assert.Equal(1, communicator.BufferSize);
            Assert.True(File.Exists(Path.Combine(folder, "Larus_Packet_" + id)));

            List<string> received = new List<string>();
            using (new FrameListener(port, key, key, delegate(byte[] packet)
            {
                // The byte at offset 16, the attempt, is nonzero, because the packet was already
                // tried before the server started.
                Assert.True(packet[16] > 0);
                received.Add(Encoding.ASCII.GetString(packet, 49, packet.Length - 49));
                return Reply(packet, 0, "");
            }))
            {
                Assert.True(sent.WaitOne(10000));
            }
            // The packet arrives exactly once, and both its buffer entry and its file are gone
            // afterwards.
            Assert.Equal(new[] { "door open" }, received);
            Assert.Equal(0, communicator.BufferSize);
            Assert.False(File.Exists(Path.Combine(folder, "Larus_Packet_" + id)));
        }

        [Fact]
        public void BufferedPacketTheServerRefusesMovesToTheBadPackets()
        {
            using (FrameListener server = new FrameListener(0, key, key, delegate(byte[] packet) { return Reply(packet, 1, ""); }))
            {
                Communicator communicator = CreateCommunicator(server.Port);
                Guid id = communicator.SendAsyncRequest(new byte[] { 1 });
                // Polls for up to 100 × 100 ms, which is 10 seconds, until the refused packet
                // leaves the buffer.
                for (int wait = 0; wait < 100 && communicator.BufferSize > 0; wait++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(0, communicator.BufferSize);
                // A packet the server refuses leaves the buffer as a "Larus_BadPacket_" file.
                Assert.True(File.Exists(Path.Combine(folder, "Larus_BadPacket_" + id)));
            }
        }

        [Fact]
        public void PacketBufferSurvivesARestartInOrder()
        {
            string prefix = Path.Combine(folder, "Obretor_");
            PacketBuffer buffer = new PacketBuffer(prefix);
            RequestPacket first = new RequestPacket(terminal, Guid.Empty, new byte[] { 1, 2 });
            // The incremented attempt count of 1 must survive the restart.
            first.IncrementAttempt();
            buffer.PushBack(first);
            // Separates the two pushes in time, so that the first one is read back first.
            Thread.Sleep(50);
            buffer.PushBack(new RequestPacket(terminal, Guid.Empty, new byte[] { 3 }));

            // A new buffer on the same prefix reads back both packets from their files.
            PacketBuffer restarted = new PacketBuffer(prefix);
            Assert.Equal(2, restarted.Count);
            // Poke returns the oldest packet, with its id, attempt, sender and bytes as they were.
            RequestPacket read = restarted.Poke();
            Assert.Equal(first.Id, read.Id);
            Assert.Equal(1, read.Attempt);
            Assert.Equal(terminal, read.SenderId);
            Assert.Equal(new byte[] { 1, 2 }, read.Bytes);

            // A third buffer finds only one packet, so Poke also removed the first one from disk.
            Assert.Equal(1, new PacketBuffer(prefix).Count);
        }
    }
}
