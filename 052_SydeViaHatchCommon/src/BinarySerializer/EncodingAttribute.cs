/*
 * Records which text encoding a field should use, given as a code page, an encoding name or an
 * EncodingType value. Each constructor wraps its argument in a matching private provider, and the
 * Encoding property asks that provider on every read. The lookup therefore runs only when Encoding
 * is read, so an unknown code page or name throws then and not when the attribute is built.
 */
namespace SydeVia.Hatch.Common.BinarySerializer
{
	using System.Runtime.InteropServices;
	using System.Text;
	using System;
	
	[ComVisible(false)]
	public class EncodingAttribute : Attribute
	{
		abstract class EncodingProvider
		{
			public abstract Encoding Encoding
			{ get; }
		}

		class EncodingProviderForEncodingType : EncodingProvider
		{
			private EncodingType encodingType;

			public EncodingProviderForEncodingType(EncodingType encodingType)
			{
				this.encodingType = encodingType;
			}

			public override Encoding Encoding
			{
				get { 
					// Any EncodingType value other than the six listed falls through to
					// Encoding.Default.
					switch (encodingType)
					{
						case EncodingType.ASCII:
							return Encoding.ASCII;
						case EncodingType.BigEndianUnicode:
							return Encoding.BigEndianUnicode;
						case EncodingType.Unicode:
							return Encoding.Unicode;
						case EncodingType.UTF7:
							return Encoding.UTF7;
						case EncodingType.UTF8:
							return Encoding.UTF8;
						case EncodingType.WIN_1251:
							return Encoding.GetEncoding(1251);
						default:
							return Encoding.Default;
					}
				}
			}
		}

		class EncodingProviderForEncodingName : EncodingProvider
		{
			private string encodingName;

			public EncodingProviderForEncodingName(string encodingName)
			{
				this.encodingName = encodingName;
			}

			public override Encoding Encoding
			{
				// Encoding.GetEncoding resolves the stored name on each read and throws if no
				// encoding has that name.
				get { return Encoding.GetEncoding(encodingName); }
			}
		}

		class EncodingProviderForCodePage : EncodingProvider
		{
			private int codePage;

			public EncodingProviderForCodePage(int codePage)
			{
				this.codePage = codePage;
			}

			public override Encoding Encoding
			{
				get { return Encoding.GetEncoding(codePage); }
			}
		}

		/// <summary>
		/// Set once by whichever constructor ran, and not reassigned afterwards.
		/// </summary>
		private EncodingProvider encodingProvider;

		public EncodingAttribute(int codePage)
		{
			encodingProvider = new EncodingProviderForCodePage(codePage);
		}

		public EncodingAttribute(string encodingName)
		{
			encodingProvider = new EncodingProviderForEncodingName(encodingName);
		}

		public EncodingAttribute(EncodingType encodingType)
		{
			encodingProvider = new EncodingProviderForEncodingType(encodingType);
		}

		public Encoding Encoding
		{ 
			get { return encodingProvider.Encoding; }
		}
	}
}
