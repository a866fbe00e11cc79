using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using SydeVia.Hatch.Cryptography;

namespace Hatch.Tests
{
    /// <summary>
    /// An in-test server end of the communicator: takes one frame a connection (2-byte base-255 length),
    /// decrypts it with its key and the peer's, and answers with what the test's function gives for the
    /// plain packet (null: close without an answer).
    /// </summary>
    internal class FrameListener : IDisposable
    {
        private readonly TcpListener listener;
        private readonly RsaEncryptor own;
        private readonly RsaEncryptor peer;
        private readonly Func<byte[], byte[]> answer;

        public FrameListener(int port, RsaEncryptor own, RsaEncryptor peer, Func<byte[], byte[]> answer)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.own = own;
            this.peer = peer;
            this.answer = answer;
            listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// The stand-in server's key pair from its shipped config; the tests let both ends use it.
        /// </summary>
        public static RsaEncryptor ShippedKey(string name)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TechnicalServer.exe.config"));
            return new RsaEncryptor(new Key(config.SelectSingleNode("configuration/TechnicalServer/" + name + "/RSAKeyValue").OuterXml));
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        BinaryReader reader = new BinaryReader(stream);
                        byte[] size = reader.ReadBytes(2);
                        byte[] blob = reader.ReadBytes(size[0] * 255 + size[1]);
                        byte[] reply;
                        try
                        {
                            reply = answer(new Encryptor(own).Decrypt(blob, peer));
                        }
                        catch (SignatureException)
                        {
                            reply = null;
                        }
                        if (reply != null)
                        {
                            byte[] encrypted = new Encryptor(own).Encrypt(reply, peer);
                            stream.Write(new byte[] { (byte)(encrypted.Length / 255), (byte)(encrypted.Length % 255) }, 0, 2);
                            stream.Write(encrypted, 0, encrypted.Length);
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
