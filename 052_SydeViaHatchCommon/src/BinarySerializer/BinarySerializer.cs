namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Сериализует объекты в массив байтов: поля с OrderId по порядку (little-endian), затем, для классов
	/// с CustomSerializable, то, что дописывает сам объект.
	/// Перечисления пишутся своим базовым типом, bool - одним байтом, Guid - 16 байтами, DateTime - числом
	/// тактов (Int64). Строка - длина в байтах (тип LengthType, по умолчанию Int32) и байты в кодировке
	/// Encoding (по умолчанию UTF-8). Поле ссылочного типа, которое может быть null (CanBeNull и ContainsNull,
	/// оба по умолчанию true), предваряется байтом наличия значения (1 - есть, 0 - null).
	/// </summary>
	[ComVisible(false)]
	public class BinarySerializer : IBinarySerializer
	{
		private MemoryStream stream = new MemoryStream();
		private BinaryWriter writer;

		public BinarySerializer()
		{
			writer = new BinaryWriter(stream);
		}

		public void Serialize(object obj)
		{
			if (obj == null)
			{
				throw new SerializeException(StringResourceManager.GetString("NullValue"));
			}
			try
			{
				foreach (SerializableField field in SerializableField.GetFields(obj.GetType()))
				{
					WriteValue(field.Field.FieldType, field.Field.GetValue(obj), field.Parameters);
				}
				if (obj.GetType().IsDefined(typeof(CustomSerializableAttribute), true))
				{
					((ICustomBinarySerializer)obj).Serialize(this);
				}
			}
			catch (SerializeException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new SerializeException(string.Format(StringResourceManager.GetString("SerializeError"), obj.GetType()), e);
			}
		}

		public byte[] ToArray()
		{
			writer.Flush();
			return stream.ToArray();
		}

		private void WriteValue(Type type, object value, SerializeParameters parameters)
		{
			if (!type.IsValueType)
			{
				bool nullMarked = parameters.CanBeNull && parameters.ContainsNull;
				if (value == null && !nullMarked)
				{
					throw new SerializeException(StringResourceManager.GetString("NullValue"));
				}
				if (nullMarked)
				{
					writer.Write(value != null);
				}
				if (value == null)
				{
					return;
				}
			}

			if (type == typeof(string))
			{
				byte[] bytes = (parameters.Encoding ?? Encoding.UTF8).GetBytes((string)value);
				// Convert.ChangeType бросает OverflowException, если длина не помещается в тип длины.
				WritePrimitive(Convert.ChangeType(bytes.Length, parameters.LengthType ?? typeof(int)));
				writer.Write(bytes);
			}
			else if (type == typeof(Guid))
			{
				writer.Write(((Guid)value).ToByteArray());
			}
			else if (type == typeof(DateTime))
			{
				writer.Write(((DateTime)value).Ticks);
			}
			else if (type.IsEnum)
			{
				WritePrimitive(Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
			}
			else if (type.IsPrimitive)
			{
				WritePrimitive(value);
			}
			else
			{
				Serialize(value);
			}
		}

		private void WritePrimitive(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: writer.Write((bool)value); break;
				case TypeCode.Byte: writer.Write((byte)value); break;
				case TypeCode.SByte: writer.Write((sbyte)value); break;
				case TypeCode.Int16: writer.Write((short)value); break;
				case TypeCode.UInt16: writer.Write((ushort)value); break;
				case TypeCode.Int32: writer.Write((int)value); break;
				case TypeCode.UInt32: writer.Write((uint)value); break;
				case TypeCode.Int64: writer.Write((long)value); break;
				case TypeCode.UInt64: writer.Write((ulong)value); break;
				default:
					throw new SerializeException(string.Format(StringResourceManager.GetString("UnsupportedType"), value.GetType()));
			}
		}
	}
}
