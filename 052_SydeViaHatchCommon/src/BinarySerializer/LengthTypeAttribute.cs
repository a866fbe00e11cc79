/*
 * Marks a field with the integer type used for its length prefix, and checks that type as the
 * attribute is built.
 */
namespace SydeVia.Hatch.Common.BinarySerializer

{
    using System;
    using System.Runtime.InteropServices;

    [AttributeUsage(System.AttributeTargets.Field)]
    [ComVisible(false)]
    public class LengthTypeAttribute : Attribute
    {
        private Type lengthType;

        public LengthTypeAttribute(Type lengthType)
        {
            if (lengthType == null)
            {
                throw new ArgumentNullException("lengthType");
            }
            // Only the eight built-in integral types from Byte to UInt64 pass; Type equality is
            // exact, so a nullable type such as Int32? is rejected.
            if (!(typeof(Byte).Equals(lengthType) || 
                typeof(SByte).Equals(lengthType) || 
                typeof(Int16).Equals(lengthType) ||
                typeof(UInt16).Equals(lengthType) ||
                typeof(Int32).Equals(lengthType) ||
                typeof(UInt32).Equals(lengthType) ||
                typeof(Int64).Equals(lengthType) ||
                typeof(UInt64).Equals(lengthType)))
            {
                // The message comes from the "IllegalLengthType" resource string with the rejected
                // type's name filled in.
                throw new BinarySerializerException(string.Format(StringResourceManager.GetString("IllegalLengthType"), lengthType.ToString()));
            }
            this.lengthType = lengthType;
        }

        public Type LengthType
        { 
            get {return lengthType;} 
        }
    }
}
