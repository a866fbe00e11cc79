using System.Collections;
using System.Diagnostics;
using log4net;
using System.Reflection;

namespace Pinicola.Visualization.Controls
{
	/// <summary>
	/// Поля ввода с клавиатуры.
	/// </summary>
	internal class KeypadListener : BaseControl 
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private int inputLength;
        private Pinicola.Activity.Event clickEvent;
        private Pinicola.Activity.Event incompleteEvent;
        private Pinicola.Activity.Event completeEvent;
        private string varName;

        private delegate void ReactionHandler();
        private Hashtable reactions;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="KeypadListener"/>.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <param name="x">Координата X.</param>
        /// <param name="y">Координата Y.</param>
        /// <param name="width">Ширина.</param>
        /// <param name="height">Высота.</param>
        /// <param name="inputLength">Длина вводимой цифровой строки.</param>
        /// <param name="varName">Имя переменной, в которой хранится ввод.</param>
        /// <param name="clickEvent">Событие о нажатии.</param>
        /// <param name="incompleteEvent">Событие о возможном продолжении ввода.</param>
        /// <param name="completeEvent">Событие о завершении набора строки.</param>
        public KeypadListener(string name, int x, int y, int width, int height, int inputLength, 
            string varName, Pinicola.Activity.Event clickEvent, Pinicola.Activity.Event incompleteEvent,
            Pinicola.Activity.Event completeEvent) : base(null /* ui */, name, x, y, width, height) 
		{
			this.inputLength = inputLength;
			this.varName = varName;
			this.clickEvent = clickEvent;
			this.incompleteEvent = incompleteEvent;
			this.completeEvent = completeEvent;

            // The reaction table depends on inputLength, so it is built once here, and later
            // changes to the field do not affect it.
            FillReactions();
		}

		#region Методы, переписанные из базового класса
		/// <summary>
		/// Вызывается при событии Click нажатой мыши в пределах элемента управления.
		/// </summary>
		/// <param name="x">Координата X относительно левого верхнего угла экранной формы.</param>
		/// <param name="y">Координата Y относительно левого верхнего угла экранной формы.</param>
		/// <returns>Возвращает true, если перехват сообщения произошел.</returns>
        public override bool OnClickDown(int x, int y) 
        {
            // Returning true claims every press inside the control, even though input comes only
            // through OnKeyDown.
            return true;
        }

		/// <summary>
		/// Вызывается при отпускании левой кнопки мыши в пределах элемента управления.
		/// </summary>
		/// <param name="x">Координата X относительно левого верхнего угла экранной формы.</param>
		/// <param name="y">Координата Y относительно левого верхнего угла экранной формы.</param>
        public override void OnClickUp(int x, int y) 
		{
		}
        #endregion

		/// <summary>
		/// Система сообщила о нажатии клавиши.
		/// </summary>
		/// <param name="code">Скан-код клавиши.</param>
		/// <param name="shift">Была ли нажата клавиша Shift одновременно со скан-кодом.</param>
		/// <param name="alt">Была ли нажата клавиша Alt одновременно со скан-кодом.</param>
		/// <param name="ctrl">Была ли нажата клавиша Ctrl одновременно со скан-кодом.</param>
		/// <returns>True - если верхний контрол должен перехватить скан-код.</returns>
		public override bool OnKeyDown(int code, bool shift, bool alt, bool ctrl) 
		{
            log.Debug("KeypadListener - получен скан-код: " + code.ToString());
            if (IsScanCodeSupported(code, shift, alt, ctrl))
            {
                log.Debug("KeypadListener - скан-код (" + code.ToString() + ") - известен.");
                // Code 8 maps to index 0, which erases one character. Any other accepted code,
                // digit or not, appends one mask character.
                if (code == 8)
                {
                    OnButtonPressed(0);
                }
                else
                {
                    OnButtonPressed(code);
                }
				return true;
			}
			return false;
		}

        /// <summary>
        /// Распознает принятые скан-коды: поддерживаются все, кроме Shift.
        /// </summary>
        /// <param name="code">Скан-код клавиши.</param>
        /// <param name="shift">Была ли нажата клавиша Shift одновременно со скан-кодом.</param>
        /// <param name="alt">Была ли нажата клавиша Alt одновременно со скан-кодом.</param>
        /// <param name="ctrl">Была ли нажата клавиша Ctrl одновременно со скан-кодом.</param>
        /// <returns>True - код поддерживается, False - не поддерживается.</returns>
		private bool IsScanCodeSupported(int code, bool shift, bool alt, bool ctrl) 
		{
            // Only code 16 is refused. Every other code, including letters, counts as input.
            return code != 16;
		}

		/// <summary>
		/// Заполняет таблицу реакций на изменения длины строки.
		/// </summary>
        private void FillReactions() 
        {
            reactions = new Hashtable();

            // Length 0 is always incomplete. An inputLength of 0 would make the final Add(0) throw
            // ArgumentException for a duplicate key.
            reactions.Add(0, new ReactionHandler(this.IncompleteStateMethod));

            // For inputLength 4 the keys are 0, 1, 3 and 4. Length 2 is absent but still gets the
            // incomplete event through the null branch in OnButtonPressed.
            if (inputLength > 2)
            {
                reactions.Add(1, new ReactionHandler(this.IncompleteStateMethod));
            }

            if (inputLength > 1)
            {
                // For inputLength 2, this key 1 is added here only, because the check above needs
                // inputLength > 2.
                reactions.Add(inputLength - 1, new ReactionHandler(this.IncompleteStateMethod));
            }

            // Only the exact configured length is complete. Longer input is not capped and fires
            // the incomplete event again.
            reactions.Add(inputLength, new ReactionHandler(this.CompleteStateMethod));
		}

		/// <summary>
		/// Возвращает массив скан-кодов для заданной кнопки.
		/// </summary>
		/// <param name="index">Индекс кнопки.</param>
		/// <returns>Массив скан-кодов для заданной кнопки.</returns>
        private ScanCode[] GetScanCodes(int index) 
        {
			switch (index) 
			{
				case 9:
                    return this.GetBackspaceScanes();
				case 11:
                    return this.GetDeleteScanes();
				case 10:
                    return this.GetZeroScanes();
				default:
                    // Index 0 to 8 maps to digits 1 to 9. For index 4, GetDigitScans(5) gives
                    // codes 53 and 101.
                    return this.GetDigitScans(index + 1);
			}
		}

		/// <summary>
		/// Заполняет массив скан-кодов для клавиши c кодом возврата.
		/// </summary>
		/// <returns>Массив скан-кодов для клавиши c кодом возврата.</returns>
        private ScanCode[] GetBackspaceScanes() 
        {
            ScanCode[] result = new ScanCode[2];

            result[0] = new ScanCode(8, false, false, false);
            result[1] = new ScanCode(56, true, false, false);

            return result;
        }

		/// <summary>
		/// Заполняет массив скан-кодов для клавиши c Delete.
		/// </summary>
		/// <returns>Массив скан-кодов для клавиши c Delete.</returns>
        private ScanCode[] GetDeleteScanes() 
        {
            ScanCode[] result = new ScanCode[2];

            result[0] = new ScanCode(46, false, false, false);
            result[1] = new ScanCode(51, true, false, false);

            return result;
        }

		/// <summary>
		/// Заполняет массив скан-кодов для клавиши с цифрой.
		/// </summary>
		/// <param name="index">Индекс кнопки.</param>
		/// <returns>Массив скан-кодов для клавиши c цифрой.</returns>
        private ScanCode[] GetDigitScans(int index) 
        {
            ScanCode[] result = new ScanCode[2];

            // 48 + n is the top-row digit code, and 96 + n is the numeric keypad code for the same
            // digit.
            result[0] = new ScanCode(48 + index, false, false, false);
            result[1] = new ScanCode(96 + index, false, false, false);

            return result;
        }

		/// <summary>
		/// Заполняет массив скан-кодов для клавиши "0".
		/// </summary>
		/// <returns>Массив скан-кодов для клавиши "0".</returns>
        private ScanCode[] GetZeroScanes() 
        {
            ScanCode[] result = new ScanCode[2];

            result[0] = new ScanCode(48, false, false, false);
            result[1] = new ScanCode(96, false, false, false);

            return result;
        }

    	/// <summary>
	    /// Вызывается при нажатии на принятой кнопке.
	    /// </summary>
		/// <param name="index">Индекс кнопки.</param>
        private void OnButtonPressed(int index) 
        {
            log.Debug("KeypadListener - OnButtonPressed(" + index.ToString() + ").");
            Pinicola.Activity.HandlersPool hp = Manager.Instance.HandlersPool;
            
            // The variable is updated before the click event, so click handlers already see the
            // new length.
            UpdateVariableValue(index);
            
            hp.Process(this.clickEvent);

            Pinicola.Activity.Variables.Variable var = Manager.Instance.VariableManager.GetVariable(this.varName);

            // The reaction is chosen by the mask length alone. The digits typed are never stored.
            ReactionHandler method = (ReactionHandler)reactions[var.ToString().Length];

            if (method != null)
            {
                method();
            }
            else
            {
                // Lengths missing from the table are treated as incomplete.
                hp.Process(this.incompleteEvent);
            }
        }

        private void IncompleteStateMethod()
        {
            Activity.Variables.Variable var = Manager.Instance.VariableManager.GetVariable(varName);

            Manager.Instance.HandlersPool.Process(this.incompleteEvent);
        }

        private void CompleteStateMethod()
        {
            Manager.Instance.HandlersPool.Process(this.completeEvent);
        }

		/// <summary>
		/// Обновляет значение переменной, хранящей ввод.
		/// </summary>
		/// <param name="index">Индекс кнопки.</param>
        private void UpdateVariableValue(int index) 
        {
            string varValue = Manager.Instance.VariableManager.GetValue(varName);

            log.Debug("KeypadListener - Updating var: " + varName + "(" + index.ToString() + ").");
            
            string oldVarValue = varValue;
            
            if (index == 0)
            {
				// Erasing on an empty value leaves it empty, so length never goes below 0.
				if (varValue != string.Empty)
				{
					varValue = varValue.Remove(varValue.Length - 1, 1);
				}
            }
            else
			{
				// Each key adds "*". After three presses the value is "***", and the length drives
				// the reactions.
				varValue = varValue + "*";
            }

            log.Debug("KeypadListener - Updating var: " + varName +
                ". Old: " + oldVarValue +
                ". New: " + varValue);

            Manager.Instance.VariableManager.GetVariable(varName).FromString(varValue);
        }
	}
}
