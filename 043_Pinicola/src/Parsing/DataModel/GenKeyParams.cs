using System;

namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры действия GenKey: переменная и длина ключа (строкой, проверяется при выполнении).
	/// </summary>
	internal class GenKeyParams
	{
		private string variable = String.Empty;
		private string keyLength = String.Empty;

		public GenKeyParams()
		{
		}

		public string Variable
		{
			get { return variable; }
			set { variable = value; }
		}

		public string KeyLength
		{
			get { return keyLength; }
			set { keyLength = value; }
		}

		public void Clear()
		{
			variable = String.Empty;
			keyLength = String.Empty;
		}
	}
}
