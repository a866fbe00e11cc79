using System;
using System.IO;
using System.Reflection;
using log4net;

namespace LarusTechnicalServerAdapter
{
	/// <summary>
	/// Данные адаптера, переживающие перезапуск: итоги платежей за день и идентификатор последней
	/// заказанной сервером перезагрузки. Хранятся в файле Larus_State.dat текущего каталога (рядом с
	/// очередью пакетов Larus_*); читаются при создании, пишутся методом Save.
	/// </summary>
	internal class PersistentState
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private const string FileName = "Larus_State.dat";

		private DateTime day = DateTime.MinValue;

		private uint totalSumCashToday;

		private uint totalPaymentsToday;

		private DateTime lastPaymentDate = DateTime.MinValue;

		private Guid rebootId = Guid.Empty;

		public PersistentState()
		{
			if (!File.Exists(FileName))
			{
				return;
			}
			try
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(FileName)))
				{
					day = new DateTime(reader.ReadInt64());
					totalSumCashToday = reader.ReadUInt32();
					totalPaymentsToday = reader.ReadUInt32();
					lastPaymentDate = new DateTime(reader.ReadInt64());
					rebootId = new Guid(reader.ReadBytes(16));
				}
			}
			catch (Exception ex)
			{
				log.Error("Ошибка чтения сохраненного состояния " + FileName + ".", ex);
			}
		}

		/// <summary>
		/// С наступлением нового дня обнуляет итоги за день.
		/// </summary>
		public void UpdateDailyInformation(DateTime now)
		{
			if (now.Date != day)
			{
				day = now.Date;
				totalSumCashToday = 0;
				totalPaymentsToday = 0;
			}
		}

		public void Save()
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(FileName)))
			{
				writer.Write(day.Ticks);
				writer.Write(totalSumCashToday);
				writer.Write(totalPaymentsToday);
				writer.Write(lastPaymentDate.Ticks);
				writer.Write(rebootId.ToByteArray());
			}
		}

		public uint TotalSumCashToday
		{
			get { return totalSumCashToday; }
			set { totalSumCashToday = value; }
		}

		public uint TotalPaymentsToday
		{
			get { return totalPaymentsToday; }
			set { totalPaymentsToday = value; }
		}

		public DateTime LastPaymentDate
		{
			get { return lastPaymentDate; }
			set { lastPaymentDate = value; }
		}

		public Guid RebootId
		{
			get { return rebootId; }
			set { rebootId = value; }
		}
	}
}
