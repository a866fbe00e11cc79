/*
 * Reads the per-field settings from attributes and builds the field list that both
 * BinarySerializer and BinaryDeserializer walk, so writing and reading follow one order. GetFields
 * gathers the instance fields of every class in the hierarchy, skips NotSerializable ones,
 * requires OrderId on the rest and sorts them by it.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Сериализуемое поле класса и его параметры. Поля собираются по всей иерархии, от базового класса
	/// к наследнику, и упорядочиваются по OrderId: нумерация сквозная для всей иерархии.
	/// </summary>
	internal class SerializableField
	{
		private FieldInfo field;
		private int orderId;
		private SerializeParameters parameters = new SerializeParameters();

		private SerializableField(FieldInfo field, int orderId)
		{
			this.field = field;
			this.orderId = orderId;
			// When an attribute is absent, the matching SerializeParameters value stays at its
			// default.
			ContainsNullAttribute containsNull = (ContainsNullAttribute)Attribute.GetCustomAttribute(field, typeof(ContainsNullAttribute));
			if (containsNull != null)
			{
				parameters.ContainsNull = containsNull.ContainsNull;
			}
			CanBeNullAttribute canBeNull = (CanBeNullAttribute)Attribute.GetCustomAttribute(field, typeof(CanBeNullAttribute));
			if (canBeNull != null)
			{
				parameters.CanBeNull = canBeNull.CanBeNull;
			}
			LengthTypeAttribute lengthType = (LengthTypeAttribute)Attribute.GetCustomAttribute(field, typeof(LengthTypeAttribute));
			if (lengthType != null)
			{
				parameters.LengthType = lengthType.LengthType;
			}
			EncodingAttribute encoding = (EncodingAttribute)Attribute.GetCustomAttribute(field, typeof(EncodingAttribute));
			if (encoding != null)
			{
				parameters.Encoding = encoding.Encoding;
			}
		}

		public FieldInfo Field
		{
			get { return field; }
		}

		public SerializeParameters Parameters
		{
			get { return parameters; }
		}

		public static List<SerializableField> GetFields(Type type)
		{
			List<SerializableField> result = new List<SerializableField>();
			for (Type current = type; current != null; current = current.BaseType)
			{
				// DeclaredOnly ties each field to the class that declares it, so a private base
				// field is found exactly once while the loop climbs the hierarchy.
				foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NotSerializableAttribute), false))
					{
						continue;
					}
					OrderIdAttribute orderId = (OrderIdAttribute)Attribute.GetCustomAttribute(field, typeof(OrderIdAttribute));
					if (orderId == null)
					{
						// This is neither a SerializeException nor a DeserializeException, so the
						// callers' general catch blocks wrap it into one of those.
						throw new BinarySerializerException(string.Format(StringResourceManager.GetString("NoOrderId"), current, field.Name));
					}
					result.Add(new SerializableField(field, orderId.Id));
				}
			}
			// Only OrderId decides the order; List.Sort is not stable, so two fields with equal
			// ids may come out in either order.
			result.Sort(delegate(SerializableField x, SerializableField y) { return x.orderId.CompareTo(y.orderId); });
			return result;
		}
	}
}
