namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// Параметры цифровой клавиатуры: те же, что у области ввода с клавиатуры, и размеры кнопок.
	/// </summary>
	internal class NumpadParams : KeypadListenerParams
	{
		private int buttonWidth = 0;
		private int buttonHeight = 0;

		public NumpadParams()
		{
		}

		public int ButtonWidth
		{
			get { return buttonWidth; }
			set { buttonWidth = value; }
		}

		public int ButtonHeight
		{
			get { return buttonHeight; }
			set { buttonHeight = value; }
		}
	}
}
