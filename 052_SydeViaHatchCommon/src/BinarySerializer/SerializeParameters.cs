/*
 * Holds the settings for serializing one value: two null flags, a length-prefix type and an
 * encoding. Clone goes through the private copy constructor, so the flags are copied while the
 * Type and Encoding references are shared with the source.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System; 
	using System.Text;

	internal class SerializeParameters : ICloneable
	{
		private	bool containsNull;
		private	bool canBeNull;
		private Type lengthType;
		private Encoding encoding;

		#region Constructor

		private SerializeParameters (SerializeParameters serializeParameters)
		{
			this.containsNull = serializeParameters.containsNull;
			this.canBeNull = serializeParameters.canBeNull;
			this.lengthType = serializeParameters.lengthType;
			this.encoding = serializeParameters.encoding;
		}

		/// <summary>
		/// Defaults are both flags true, with the length type and encoding left null.
		/// </summary>
		public SerializeParameters ()
		{
			containsNull = true;
			canBeNull = true;
			lengthType = null;
			encoding = null;
		}

		#endregion

		#region Property

		public bool ContainsNull
		{
			set { containsNull = value; }
			get { return containsNull; }
		}

		public bool CanBeNull
		{
			set { canBeNull = value; }
			get { return canBeNull; }
		}

		public Type LengthType
		{
			set { this.lengthType = value; }
			get { return lengthType; }
		}

		public Encoding Encoding
		{
			set { this.encoding = value; }
			get { return encoding; }
		}
		#endregion

		public	object Clone()
		{
			return new SerializeParameters(this);
		}
	}
}
