using System;
using System.Xml;

namespace FrPrinter
{
	public class Settings
	{
		// имя узла XML-документа, содержащего режим работы ФР "ФП" или "ККМ"
		private const String ModeNodeName = "Mode";

		// имя аттрибута режима работы
		private const String ModeFiscalAttributeName = "fiscal";


		// имя узла XML-документа, содержащего настройки особенностей работы драйвера
		private const String QuirksNodeName = "Quirks";

		// количество попыток срезки без повторений
		private const String QuirksCutAttemptCount = "cutAttemptCount";


		// признак фискального режима
		private bool isFiscalMode = false;

		// количество повторов среза бумаги в онлайн-фискальнике
		private int cutAttemptCount = 1;

		public Settings()
		{
		}

		/// <summary>
		/// Missing nodes or attributes leave the defaults in place: non-fiscal mode and one cut
		/// attempt. Calling Load again overwrites only the values that are present.
		/// </summary>
		public void Load(XmlNode settingsNode)
		{
			XmlNode modeNode = settingsNode.SelectSingleNode(ModeNodeName);
			if (modeNode != null)
			{
				XmlAttribute fiscalAttribute = modeNode.Attributes[ModeFiscalAttributeName];
				if (fiscalAttribute != null)
				{
					// Convert.ToBoolean accepts only "true" or "false" in any letter case. Any
					// other text throws FormatException.
					isFiscalMode = Convert.ToBoolean(fiscalAttribute.Value);
				}
			}

			XmlNode quirksNode = settingsNode.SelectSingleNode(QuirksNodeName);
			if (quirksNode != null)
			{
				XmlAttribute cutAttemptCountAttribute = quirksNode.Attributes[QuirksCutAttemptCount];
				if (cutAttemptCountAttribute != null)
				{
					// Non-numeric text throws FormatException, and values outside the Int32 range
					// throw OverflowException. Zero and negative numbers are stored unchanged.
					cutAttemptCount = Convert.ToInt32(cutAttemptCountAttribute.Value);
					
				}
			}
		}

		public bool IsFiscalMode
		{
			get
			{
				return isFiscalMode;
			}
		}

		public int CutAttemptCount
		{
			get
			{
				return cutAttemptCount;
			}
		}

	}

}
