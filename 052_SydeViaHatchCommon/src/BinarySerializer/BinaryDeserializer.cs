/*
 * Rebuilds an object from bytes in the layout BinarySerializer writes. Deserialize creates the
 * instance and fills its fields in SerializableField order. A CustomSerializable object then reads
 * its own tail through this same reader. ReadValue picks the encoding by field type and calls
 * Deserialize again for nested objects, so all of them share one stream position.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Читает объекты, записанные <see cref="BinarySerializer"/>, в том же порядке и формате. Любая ошибка
	/// чтения (нехватка данных, неверная длина, исключение из кода класса) становится DeserializeException.
	/// </summary>
	[ComVisible(false)]
	public class BinaryDeserializer : IBinaryDeserializer
	{
		private BinaryReader reader;

		public BinaryDeserializer(byte[] data)
		{
			reader = new BinaryReader(new MemoryStream(data));
		}

		public object Deserialize(Type type)
		{
			try
			{
				// Passing true allows a non-public parameterless constructor; a type with no
				// parameterless constructor fails here.
				object obj = Activator.CreateInstance(type, true);
				foreach (SerializableField field in SerializableField.GetFields(type))
				{
					field.Field.SetValue(obj, ReadValue(field.Field.FieldType, field.Parameters));
				}
				if (type.IsDefined(typeof(CustomSerializableAttribute), true))
				{
					((ICustomBinarySerializer)obj).Deserialize(this);
				}
				return obj;
			}
			catch (DeserializeException)
			{
				// Rethrown unchanged, so a failure in a nested object is not wrapped again at each
				// level.
				throw;
			}
			catch (Exception e)
			{
				throw new DeserializeException(string.Format(StringResourceManager.GetString("DeserializeError"), type), e);
			}
		}

		private object ReadValue(Type type, SerializeParameters parameters)
		{
			// The marker byte is read only after the other tests pass; reading it in any other
			// case would shift every later field.
			if (!type.IsValueType && parameters.CanBeNull && parameters.ContainsNull && !reader.ReadBoolean())
			{
				return null;
			}

			if (type == typeof(string))
			{
				// Example with the default Int32 length and UTF-8: the bytes 02 00 00 00 61 62
				// give "ab".
				int length = Convert.ToInt32(ReadPrimitive(parameters.LengthType ?? typeof(int)));
				return (parameters.Encoding ?? Encoding.UTF8).GetString(ReadBytes(length));
			}
			if (type == typeof(Guid))
			{
				return new Guid(ReadBytes(16));
			}
			if (type == typeof(DateTime))
			{
				return new DateTime(reader.ReadInt64());
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, ReadPrimitive(Enum.GetUnderlyingType(type)));
			}
			if (type.IsPrimitive)
			{
				return ReadPrimitive(type);
			}
			return Deserialize(type);
		}

		private object ReadPrimitive(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return reader.ReadBoolean();
				case TypeCode.Byte: return reader.ReadByte();
				case TypeCode.SByte: return reader.ReadSByte();
				case TypeCode.Int16: return reader.ReadInt16();
				case TypeCode.UInt16: return reader.ReadUInt16();
				case TypeCode.Int32: return reader.ReadInt32();
				case TypeCode.UInt32: return reader.ReadUInt32();
				case TypeCode.Int64: return reader.ReadInt64();
				case TypeCode.UInt64: return reader.ReadUInt64();
				default:
					throw new DeserializeException(string.Format(StringResourceManager.GetString("UnsupportedType"), type));
			}
		}

		private byte[] ReadBytes(int count)
		{
			byte[] bytes = reader.ReadBytes(count);
			// BinaryReader returns fewer bytes at the end of the stream instead of failing, so a
			// short read is turned into an error here.
			if (bytes.Length != count)
			{
				throw new EndOfStreamException();
			}
			return bytes;
		}
	}
}
