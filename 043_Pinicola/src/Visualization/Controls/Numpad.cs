using System;
using System.Drawing;
using System.Reflection;
using System.Collections;

using log4net;

using Pinicola.Activity;
using Pinicola.Activity.Variables;
using Pinicola.Activity.Variables.Infrastructure;

namespace Pinicola.Visualization.Controls {
	///<summary>
	///Цифровая панель, содержит 10 цифровых кнопок и 2 кнопки - бэкспейс и очистка
	///</summary>
	public partial class Numpad : SizeableControl {
		/// <summary>
		/// Buttons are indexed row by row: 0–8 are digits 1–9, 9 is backspace "*", 10 is zero, 11
		/// is clear "#".
		/// </summary>
		static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		///<summary>
		///делегат, используемый для указания обработчиков событий, вызываемых цифровой панелью
		///</summary>
		///<param name="index">эвент-аргумент</param>
		public delegate void NumpadButtonHandler(int index);
		
		///<summary>
		///горизонтальный отступ между кнопками
		///</summary>
		int horizontalInterval;
		///<summary>
		///вертикальный интервал между кнопками
		///</summary>
		int verticalInterval;
		///<summary>
		///длина входного значения
		///</summary>
		int inputLength;
		///<summary>
		///Ширина кнопки 
		///</summary>
		int buttonWidth;
		///<summary>
		///Высота кнопки
		///</summary>
		int buttonHeight;
		
		string backgroundImageName = string.Empty;
		string normalImageName = string.Empty;
		string pressedImageName = string.Empty;
		string disabledImageName = string.Empty;
		
		///<summary>
		///событие, наступающее при нажатии кнопки
		///</summary>
		Event clickEvent;
		///<summary>
		///событие, наступающее при нажатии кнопки, если это приближает к введению номинала
		///</summary>
		Event incompleteEvent;
		///<summary>
		///событие, наступающее при нажатии кнопки, если она завершает введение номинала 
		///</summary>
		Event completeEvent;
		///<summary>
		///обработчик события, вызывающегося при нажатии кнопки
		///</summary>
		public event ControlEventHandler Click;
		///<summary>
		///обработчик события, вызывающегося при нажатии кнопки, если “бумажка” неполная
		///</summary>
		public event ControlEventHandler Incomplete;
		///<summary>
		///обработчик события, вызывающегося при нажатии кнопки, если “бумажка” полная
		///</summary>
		public event ControlEventHandler Complete;
		
		///<summary>
		///Массив кнопок
		///</summary>
		ArrayList buttons;
		///<summary>
		///Имя переменной, отображающее состояние панели
		///</summary>
		string variableName;
		///<summary>
		///делегат, указывающий состояние переменной variableName
		///</summary>
		delegate void ReactionHandler();
		///<summary>
		///Таблица, реакций на вводимое число
		///</summary>
		Hashtable reactions;
		
		///<summary>
		///Инициализирует все переменные необходимыми значениями
		///</summary>
		///<param name="name">имя объекта</param>
		///<param name="x">X-координата Numpad</param>
		///<param name="y">Y-координата Numpad</param>
		///<param name="width">ширина Numpad</param>
		///<param name="height">высота Numpad</param>
		///<param name="inputLength">длина входного значения</param>
		///<param name="buttonWidth">ширина кнопки 
		///</param>
		///<param name="buttonHeight">высота кнопки</param>
		///<param name="variableName">имя переменной, отображающее состояние панели</param>
		///<param name="backgroundImageName">имя нейтрального изображения</param>
		///<param name="normalImageName">имя изображения обычной кнопки</param>
		///<param name="pressedImageName">имя изображения нажатой кнопки</param>
		///<param name="disabledImageName">имя изображения выключенной кнопки</param>
		///<param name="clickEvent">событие, наступающее при нажатии кнопки</param>
		///<param name="incompleteEvent">событие, наступающее при нажатии кнопки, если это приближает к введению номинала</param>
		///<param name="completeEvent">событие, наступающее при нажатии кнопки, если она завершает введение номинала</param>
		internal Numpad(string name, int x, int y, int width, int height, int inputLength, int buttonWidth, int buttonHeight, string variableName, 
			string backgroundImageName, string normalImageName, string pressedImageName, string disabledImageName, 
			Event clickEvent, Event incompleteEvent, Event completeEvent) : base(null, name, x, y, width, height) {
			this.inputLength = inputLength;
			this.buttonWidth = buttonWidth;
			this.buttonHeight = buttonHeight;
			this.variableName = variableName;
			this.clickEvent = clickEvent;
			this.incompleteEvent = incompleteEvent;
			this.completeEvent = completeEvent;
			
			// Intervals must be known before the buttons are placed, and the buttons must exist
			// before the image setters slice images into them.
			CalculateIntervals(width, height);
			FillReactions();
			CreateButtons();
			
			this.BackgroundImageName = backgroundImageName;
			this.NormalImageName = normalImageName;
			this.PressedImageName = pressedImageName;
			this.DisabledImageName = disabledImageName;
		}

		/// <summary>
		/// With all sizes zero the intervals are zero and every button sits at the origin until a
		/// size is set.
		/// </summary>
		public Numpad(string name) : this(name, 0, 0, 0, 0, 0, 0, 0, null, null, null, null, null, null, null, null) {}
		
		public override void Paint(GraphicsContext graphicsContext) {
			Graphics graphics = graphicsContext.Graphics;
			if (this.isVisible) {
				Bitmap backgroundImage = Manager.Instance.ImageManager.GetImage(backgroundImageName);
				if (backgroundImage != null)
					DrawBitmap(graphics, backgroundImage);
			}
			base.Paint(graphicsContext);
		}
		
		public override bool OnKeyDown(int code, bool shift, bool alt, bool ctrl) {
			for (int i = 0; i < buttons.Count; i++) {
				NumpadButton button = (NumpadButton) buttons[i];
				if (button.OnKeyDown(code, shift, alt, ctrl))
					return true;
			}
			return false;
		}

		protected override void OnSetLocation(int desiredX, int desiredY, out int actualX, out int actualY) {
			base.OnSetLocation(desiredX, desiredY, out actualX, out actualY);
			// Button positions are absolute, so they move with the panel's actual location.
			RelocationButtons(actualX, actualY);
		}
		
		protected override void OnSetSize(int desiredWidth, int desiredHeight, out int actualWidth, out int actualHeight) {
			base.OnSetSize(desiredWidth, desiredHeight, out actualWidth, out actualHeight);
			CalculateIntervals(actualWidth, actualHeight);
			// Resizing changes the gaps, so buttons are placed again at the current location.
			RelocationButtons(location.X, location.Y);
		}
		
		protected override void OnVisibleChange(bool visible) {
			base.OnVisibleChange(visible);
			// Button enablement is refreshed from the variable each time the panel becomes
			// visible.
			if (visible && this.isVisible) {
				UpdateVisibleState();
			}
		}
		///<summary>
		///Устанавливает размер всех кнопок
		///</summary>
		///<param name="buttonWidth">ширина кнопки</param>
		///<param name="buttonHeight">высота кнопки</param>
		public void SetButtonSize(int buttonWidth, int buttonHeight) {
			this.buttonWidth = buttonWidth;
			this.buttonHeight = buttonHeight;
			
			CalculateIntervals(size.Width, size.Height);
			ResizeButtons();
		}
		
		public string BackgroundImageName {
			get {
				return this.backgroundImageName;
			}
			set {
				this.backgroundImageName = value;
			}
		}
		
		public string NormalImageName {
			get {
				return this.normalImageName;
			}
			set {
				this.normalImageName = value;
				FillButtonImages(NumpadButton.ImageType.NormalImage, value);
			}
		}
		
		public string PressedImageName {
			get {
				return this.pressedImageName;
			}
			set {
				this.pressedImageName = value;
				FillButtonImages(NumpadButton.ImageType.PressedImage, value);
			}
		}
		
		public string DisabledImageName {
			get {
				return this.disabledImageName;
			}
			set {
				this.disabledImageName = value;
				FillButtonImages(NumpadButton.ImageType.DisabledImage, value);
			}
		}
		
		public int InputLength {
			get {
				return this.inputLength;
			}
			set {
				this.inputLength = value;
				// The reaction table depends on the input length and must be rebuilt when it
				// changes.
				FillReactions();
			}
		}
		
		public string VariableName {
			get {
				return this.variableName;
			}
			set {
				this.variableName = value;
			}
		}
		
		/// <summary>
		/// A missing image clears that image on all twelve buttons.
		/// </summary>
		private void FillButtonImages(NumpadButton.ImageType type, string imageName) {
			Bitmap bitmap = Manager.Instance.ImageManager.GetImage(imageName);
			for(int row = 0; row < 4; row++) {
				for(int column = 0; column < 3; column++) {
					((NumpadButton) buttons[row * 3 + column]).SetImage(type, bitmap != null ? Slice(bitmap, column, row) : null);
				}
			}
		}
		
		/// <summary>
		/// Keys are value lengths; for inputLength 5 the entries are 0, 1 and 4 (incomplete) and 5
		/// (complete). Lengths with no entry fall back to NotifyIncomplete in UpdateState without
		/// changing button states. For inputLength 1 key 0 is added twice, and Hashtable.Add throws
		/// on a duplicate key.
		/// </summary>
		private void FillReactions() {
			this.reactions = new Hashtable();
			if (inputLength > 0)
				reactions.Add(0, new ReactionHandler(IncompleteStateMethod));
			if (inputLength > 2)
				reactions.Add(1, new ReactionHandler(IncompleteStateMethod));
			if (inputLength > 1)
				reactions.Add(inputLength - 1, new ReactionHandler(IncompleteStateMethod));
			reactions.Add(inputLength, new ReactionHandler(CompleteStateMethod));
		}
		
		private void CreateButtons() {
			this.buttons = new ArrayList(12);
			
			for(int row = 0; row < 4; row++) {
				for(int column = 0; column < 3; column++) {
					// Gaps come before every column: with a gap of 10 and width 60, column 2
					// starts at 10*3 + 60*2 = 150.
					int buttonX = horizontalInterval * (column + 1) + buttonWidth * column;
					int buttonY = verticalInterval * (row + 1) + buttonHeight * row;

					NumpadButton button = new NumpadButton(this, row * 3 + column, buttonX, buttonY, buttonHeight, buttonWidth, 
						new NumpadButtonHandler(OnButtonPressed), GetScanCodes(row * 3 + column));
					buttons.Add(button);
					AddControl(button);
				}
			}
		}
		
		private void RelocationButtons(int actualX, int actualY) {
			for(int row = 0; row < 4; row++) {
				for(int column = 0; column < 3; column++) {
					int buttonX = horizontalInterval * (column + 1) + buttonWidth * column + actualX;
					int buttonY = verticalInterval * (row + 1) + buttonHeight * row + actualY;
					
					NumpadButton button = (NumpadButton) buttons[row * 3 + column];
					button.SetLocation(buttonX, buttonY);
				}
			}
		}
		
		private void ResizeButtons() {
			for(int row = 0; row < 4; row++) {
				for(int column = 0; column < 3; column++) {
					int buttonX = horizontalInterval * (column + 1) + buttonWidth * column + this.location.X;
					int buttonY = verticalInterval * (row + 1) + buttonHeight * row + this.location.Y;
					
					NumpadButton button = (NumpadButton) buttons[row * 3 + column];
					button.SetBounds(buttonX, buttonY, buttonWidth, buttonHeight);
				}
			}
		}
		
		private void CalculateIntervals(int actualWidth, int actualHeight) {
			// Three buttons give four gaps across, four rows give five gaps down: width 220 with
			// buttons of 60 gives (220-180)/4 = 10.
			this.horizontalInterval = (actualWidth - 3 * buttonWidth) / 4;
			// A panel smaller than its buttons gives negative gaps and overlapping buttons.
			this.verticalInterval = (actualHeight - 4 * buttonHeight) / 5;
		}
		
		private ScanCode[] GetScanCodes(int index) {
			if (index == 9)
				return GetBackspaceScanes();
			if (index == 11)
				return GetDeleteScanes();
			if (index == 10)
				return GetZeroScanes();
			return GetDigitScans(index + 1);
		}
		
		private ScanCode[] GetBackspaceScanes() {
			ScanCode[] codes = new ScanCode[2];
			codes[0] = new ScanCode(8, false, false, false); //VK_BACK
			codes[1] = new ScanCode(56, true, false, false); //VK_NUMPAD8
			return codes;
		}
		
		private ScanCode[] GetDeleteScanes() {
			ScanCode[] codes = new ScanCode[2];
			codes[0] = new ScanCode(46, false, false, false); //VK_DELETE
			codes[1] = new ScanCode(51, true, false, false); //VK_NUMPAD3
			return codes;
		}
		
		/// <summary>
		/// Digit n maps to key codes 48+n on the main row and 96+n on the numeric keypad.
		/// </summary>
		private ScanCode[] GetDigitScans(int index) {
			ScanCode[] codes = new ScanCode[2];
			codes[0] = new ScanCode(48 + index, false, false, false);
			codes[1] = new ScanCode(96 + index, false, false, false);
			return codes;
		}
		
		private ScanCode[] GetZeroScanes() {
			ScanCode[] codes = new ScanCode[2];
			codes[0] = new ScanCode(48, false, false, false); //VK_0
			codes[1] = new ScanCode(96, false, false, false); //VK_NUMPAD0
			return codes;
		}
		
		private string GetCaption(int index) {
			if (index == 9)
				return "*";
			if (index == 11)
				return "#";
			if (index == 10)
				return "0";
			return (index + 1).ToString();
		}
		
		///<exception cref="T:ControlCreatingException"/>
		private Bitmap Slice(Bitmap cuttingBitmap, int columnNum, int rowNum) {
			try {
				// The offset uses the button size while the slice size is a third or a quarter of
				// the image, so the image has to match the button grid.
				int x = columnNum * buttonWidth;
				int y = rowNum * buttonHeight;
				Rectangle area = new Rectangle(x, y, cuttingBitmap.Width / 3, cuttingBitmap.Height / 4);
				
				return cuttingBitmap.Clone(area, System.Drawing.Imaging.PixelFormat.Undefined);
			} catch (OutOfMemoryException e) {
				// Bitmap.Clone throws OutOfMemoryException when the area lies outside the image,
				// reported here as a size mismatch.
				throw new ControlCreatingException("Несоответствие между размером Numpad'a и его кнопок.", e);
			}
		}
		///<summary>
		///Обработчик сообщения о нажатии кнопки
		///</summary>
		///<param name="index">индекс нажатой кнопки</param>
		private void OnButtonPressed(int index) {
			// The variable is changed before the events fire, so handlers see the new value.
			UpdateVariableValue(index);
			NotifyClick();			
			UpdateState();
		}
		///<summary>
		///Обновляет состояние панели
		///</summary>
		private void UpdateState() {
			HandlersPool handlersPool = Manager.Instance.HandlersPool;
			int length = 0;
			if (variableName != null && variableName != string.Empty) {
				string value = Manager.Instance.VariableManager.GetValue(variableName);
				// A value longer than the input length is counted as complete.
				length = value.Length;
				//Недопустимый ввод, пробуем исправить,
				length = Math.Min(length, inputLength);
			}
			ReactionHandler handler = (ReactionHandler) reactions[length];
			if (handler != null) {
				handler();
				return;
			}
			
			NotifyIncomplete();
		}
		///<summary>
		///Обновляет состояние панели при переходе в видимое состояние
		///</summary>
		private void UpdateVisibleState() {
			string value = string.Empty;
			if (variableName != null && variableName != string.Empty) {
				value = Manager.Instance.VariableManager.GetValue(variableName);
			}
			// A full value locks the digits; an empty one locks backspace and clear.
			if (value.Length == inputLength) {
				ChangeEnableFlagForRemovers(true);
				ChangeEnableFlagForDigits(false);
			} else {
				ChangeEnableFlagForDigits(true);
				if (value == string.Empty)
					ChangeEnableFlagForRemovers(false);
				else	
					ChangeEnableFlagForRemovers(true);
			}
		}
		
		private void IncompleteStateMethod() {
			ChangeEnableFlagForDigits(true);
			string value = string.Empty;
			if (variableName != null && variableName != string.Empty) {
				value = Manager.Instance.VariableManager.GetValue(variableName);
			}
			if (value == string.Empty)
				ChangeEnableFlagForRemovers(false);
			else
				ChangeEnableFlagForRemovers(true);
			NotifyIncomplete();
		}
		
		private void CompleteStateMethod() {
			ChangeEnableFlagForDigits(false);
			ChangeEnableFlagForRemovers(true);
			NotifyComplete();
		}
		///<summary>
		///Обновляет значения переменной в соответствии с нажатой кнопкой
		///</summary>
		///<param name="index">индекс нажатой кнопки</param>
		private void UpdateVariableValue(int index) {
			if (variableName == null || variableName == string.Empty)
				return;
			Variable variable = Manager.Instance.VariableManager.GetVariable(variableName);
			string value = variable.ToString();
			
			// Digits are appended, backspace removes the last character, and anything else clears
			// the value.
			if ((index >= 0 && index <= 8) || index == 10) {
				if (index == 10)
					value += "0";
				else
					value += (index + 1).ToString();
				
			} else if (index == 9) {
				if (value != string.Empty)
					value = value.Remove(value.Length - 1, 1);
				
			} else {
				value = string.Empty;
			}
			variable.FromString(value);
		}
		///<summary>
		///Включает/отключает цифровые кнопки
		///</summary>
		///<param name="flag">true - вклочает, false - отключает</param>
		private void ChangeEnableFlagForDigits(bool flag) {
			NumpadButton button = null;
			for (int i = 0; i <= 8; i++) {
				button = (NumpadButton) buttons[i];
				button.Enabled = flag;
			}
			// Zero is index 10, outside the 0–8 digit range, and is set on its own.
			button = (NumpadButton) buttons[10];
			button.Enabled = flag;
			Invalidate();
		}
		///<summary>
		///Включает/отключает кнопки бэкспейса и очистки поля
		///</summary>
		///<param name="flag">true - вклочает, false - отключает</param>
		private void ChangeEnableFlagForRemovers(bool flag) {
			NumpadButton button = (NumpadButton) buttons[9];
			button.Enabled = flag;
			button = (NumpadButton) buttons[11];
			button.Enabled = flag;
			Invalidate();
		}

		/// <summary>
		/// The scripted event is processed before the .NET subscribers are called.
		/// </summary>
		private void NotifyClick() {
			if (clickEvent != null)
				Manager.Instance.HandlersPool.Process(clickEvent);

			if (Click != null)
				Click(this);
		}
		
		private void NotifyIncomplete() {
			if (incompleteEvent != null)
				Manager.Instance.HandlersPool.Process(incompleteEvent);

			if (Incomplete != null)
				Incomplete(this);
		}
		
		private void NotifyComplete() {
			if (completeEvent != null)
				Manager.Instance.HandlersPool.Process(completeEvent);

			if (Complete != null)
				Complete(this);
		}
	}
}
