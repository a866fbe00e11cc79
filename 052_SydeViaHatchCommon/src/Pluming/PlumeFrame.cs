namespace SydeVia.Hatch.Common.Pluming
{
	using System.Runtime.InteropServices;
	using System;
	using System.Collections;

	/// <summary>
	/// Класс описывает базовый ассоциативный фрейм протокола Плюм.
	/// </summary>
	[ComVisible(false)]
	public class PlumeFrame
	{		
		private byte paymentTypeId;
		private byte operationId;
		//Создаем хэш-таблицу полей для ассоциативного доступа к ним.
		private Hashtable fields = new Hashtable();

		/// <summary>
		/// Keys 0 and 1 are reserved for payment type and operation, and later fields get
		/// consecutive keys. Serialize and Deserialize depend on that, so no key may be skipped or
		/// removed.
		/// </summary>
		public PlumeFrame(byte paymentTypeId, byte operationId)
		{
			//Присваиваем значения.
			this.paymentTypeId = paymentTypeId;
			this.operationId = operationId;

			/*
			 Добавляем два обязательных поля с известными размерами и значениями.
			 Поля представлены стандартизированными объектами типа Field.
			*/
			fields.Add(0, new ByteField());
		    fields.Add(1, new ByteField());
			((ByteField)fields[0]).AsByte = this.paymentTypeId;
			((ByteField)fields[1]).AsByte = this.operationId;

		}
		
		/// <summary>
		/// Сериализует фрейм в массив байтов для отправки по сетевому протоколу
		/// </summary>
		/// <returns>Возвращает массив сериализованных полей фрейма</returns>
		public byte[] Serialize()
		{
			// Fields are looked up by key 0..Count-1, not in Hashtable order, so the wire order is
			// the order the fields were added.
			Bundle buf = new Bundle();

			for (int i = 0; i < fields.Count; i++)
			{
				//Последовательно добавляем поля к результирующему массиву байт. Важен порядок добавления.
				buf.Append(((Field) fields[i]).Write());
			}
			return buf.ToByteArray();
		}

		/// <summary>
		/// Десериализует посылку в поля фрейма
		/// </summary>
		/// <returns>Возвращает true, если десериализация прошла успешно и ложь, если при десериализации возникла ошибка</returns>
		public bool Deserialize(byte[] parcel)
		{
			// Any failure, including a parcel shorter than the fields need, gives false instead of
			// throwing.
			try
			{
				int pos = 0;
				for (int i = 0; i < fields.Count; i++)
				{
					pos += ((Field) fields[i]).Read(parcel, pos);
				}
				// A parcel that reads cleanly but carries a different payment type or operation is
				// still rejected. Field values stay overwritten by what was read.
				return (((ByteField)fields[0]).AsByte == paymentTypeId) && (((ByteField)fields[1]).AsByte == operationId);
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Добавляет к фрейму новое поле фиксированного размера
		/// </summary>
		/// <param name="field">Экземпляр класса типа Field</param>
		protected void AddField(Field field)
		{
			// Count is the next free key only while keys stay 0..Count-1 with no gaps.
			fields.Add(fields.Count, field);
		}

		/// <summary>
		/// Получает поле по его номеру
		/// </summary>
		/// <param name="fieldNumber">Номер поля</param>
		/// <returns>Ссылку на поле или null, если поля с таким номером не существует</returns>
		protected Field GetField(int fieldNumber)
		{
			// User field numbers start after the two header fields, so field 0 is stored under key
			// 2. An unknown number gives null.
			if (fields.ContainsKey(fieldNumber + 2))
				return (Field)fields[fieldNumber + 2];
			else
				return null;
		}
	}

}
