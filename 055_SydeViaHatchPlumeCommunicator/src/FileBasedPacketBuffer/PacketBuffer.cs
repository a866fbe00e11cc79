/*
 * Keeps a FIFO queue of request packets in memory and mirrors each packet to its own file, so
 * unsent packets outlive a restart. The constructor reloads the existing files, PushBack writes a
 * file and then enqueues, and Poke dequeues and deletes the file. Queue access and file writes and
 * deletes happen under a lock on the queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;

namespace SydeVia.Hatch.PlumeCommunicator.FileBasedPacketBuffer
{
	/// <summary>
	/// Очередь пакетов, сохраняемая в файлах: один файл на пакет, с именем
	/// &lt;префикс&gt;&lt;суффикс&gt;&lt;идентификатор сессии&gt; (относительно текущего каталога, если
	/// префикс не содержит пути). Файл хранит отправителя, получателя, сессию, номер попытки и содержимое;
	/// при создании буфер читает оставшиеся файлы в порядке их записи, Poke удаляет файл.
	/// </summary>
	public class PacketBuffer : IBuffer
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private const string SavedPacketSuffix = "Packet_";

		private string filePrefix;

		private Queue<RequestPacket> packets = new Queue<RequestPacket>();

		public PacketBuffer(string filePrefix)
		{
			this.filePrefix = filePrefix;
			// Load is virtual and runs from here, so an override runs before any subclass
			// constructor body.
			Load();
		}

		protected virtual string GetFileSuffix()
		{
			return SavedPacketSuffix;
		}

		protected virtual void Load()
		{
			// For the prefix C:\q\out the mask is C:\q\outPacket_, so the search looks for
			// outPacket_* in C:\q.
			string mask = Path.GetFullPath(filePrefix + GetFileSuffix());
			string[] files = Directory.GetFiles(Path.GetDirectoryName(mask), Path.GetFileName(mask) + "*");
			Array.Sort(files, delegate(string x, string y) { return File.GetLastWriteTimeUtc(x).CompareTo(File.GetLastWriteTimeUtc(y)); });
			lock (packets)
			{
				foreach (string file in files)
				{
					try
					{
						using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
						{
							// The file layout is the sender, receiver and session ids at 16 bytes
							// each, then one attempt byte, then the content to the end, which
							// makes a 49-byte header.
							Guid senderId = new Guid(reader.ReadBytes(16));
							Guid receiverId = new Guid(reader.ReadBytes(16));
							Guid sessionId = new Guid(reader.ReadBytes(16));
							byte attempt = reader.ReadByte();
							byte[] bytes = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
							packets.Enqueue(new RequestPacket(senderId, receiverId, sessionId, attempt, bytes));
						}
					}
					catch (Exception e)
					{
						// A short or unreadable file is logged and skipped, and it stays on disk.
						log.Error("Файл пакета " + file + " не прочитан.", e);
					}
				}
			}
		}

		public void PushBack(RequestPacket item)
		{
			lock (packets)
			{
				// The file is written before the enqueue, so a failed write leaves the queue
				// unchanged; a file with the same session id is overwritten.
				using (BinaryWriter writer = new BinaryWriter(File.Create(GetFileName(item))))
				{
					writer.Write(item.SenderId.ToByteArray());
					writer.Write(item.ReceiverId.ToByteArray());
					writer.Write(item.Id.ToByteArray());
					writer.Write(item.Attempt);
					writer.Write(item.Bytes);
				}
				packets.Enqueue(item);
			}
		}

		public RequestPacket Peek()
		{
			lock (packets)
			{
				// Peek and Poke throw InvalidOperationException on an empty queue.
				return packets.Peek();
			}
		}

		public RequestPacket Poke()
		{
			lock (packets)
			{
				// Dequeue comes first, so if the delete fails, the packet is gone from memory but
				// its file reloads on the next start.
				RequestPacket item = packets.Dequeue();
				File.Delete(GetFileName(item));
				return item;
			}
		}

		public int Count
		{
			get
			{
				lock (packets)
				{
					return packets.Count;
				}
			}
		}

		private string GetFileName(RequestPacket item)
		{
			return filePrefix + GetFileSuffix() + item.Id;
		}
	}
}
