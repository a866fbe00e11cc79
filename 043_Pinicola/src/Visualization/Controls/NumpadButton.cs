/*
 * Draws and operates one numpad key. OnClickDown only marks the key pressed when it is enabled and
 * hit, while OnClickUp always releases it and calls the handler with the key's index only if the
 * release is also inside while enabled. A matching key code calls the handler directly. Painting
 * picks the disabled, pressed or normal bitmap and falls back to drawing the numpad's caption for
 * this index when that bitmap is missing.
 */
using System.Drawing;

namespace Pinicola.Visualization.Controls {
	public partial class Numpad {
		/// <summary>
		/// Кнопка цифровой клавиатуры: цифра, забой (*) или очистка (#). Нажатие мышью или
		/// клавишей передаёт её номер клавиатуре.
		/// </summary>
		internal class NumpadButton : SizeableControl {
			public enum ImageType {NormalImage, PressedImage, DisabledImage}

			Numpad numpad;
			int index;
			NumpadButtonHandler handler;
			ScanCodeList scanCodes = new ScanCodeList();
			Bitmap[] images = new Bitmap[3];
			bool isEnabled = true;
			bool isPressed = false;

			internal NumpadButton(Numpad parent, int index, int x, int y, int height, int width,
				NumpadButtonHandler handler, ScanCode[] scanCodes) : base(parent, parent.Name + "." + index, x, y, width, height) {
				this.numpad = parent;
				this.index = index;
				this.handler = handler;
				this.scanCodes.Add(scanCodes);
			}

			public void SetImage(ImageType type, Bitmap bitmap) {
				// The enum values 0, 1 and 2 index the three slots of images.
				images[(int) type] = bitmap;
				Invalidate();
			}

			public bool Enabled {
				set {
					isEnabled = value;
					// Disabling also drops the pressed state, so a key re-enabled later starts
					// unpressed.
					if (!value)
						isPressed = false;
					Invalidate();
				}
			}

			public override void Paint(GraphicsContext graphicsContext) {
				Graphics g = graphicsContext.Graphics;
				if (isVisible) {
					ImageType type = !isEnabled ? ImageType.DisabledImage : isPressed ? ImageType.PressedImage : ImageType.NormalImage;
					if (images[(int) type] != null)
						DrawBitmap(g, images[(int) type]);
					else
						DrawPlug(g, numpad.GetCaption(index), isEnabled ? Color.White : Color.LightGray, Color.DarkGray, isPressed ? Color.Red : Color.Black);
				}
				base.Paint(graphicsContext);
			}

			public override bool OnClickDown(int x, int y) {
				if (isEnabled && IsInside(x, y)) {
					isPressed = true;
					Invalidate();
					return true;
				}
				return false;
			}

			public override void OnClickUp(int x, int y) {
				isPressed = false;
				Invalidate();
				if (isEnabled && IsInside(x, y))
					handler(index);
			}

			public override bool OnKeyDown(int code, bool shift, bool alt, bool ctrl) {
				// Keys are ignored while the button is hidden, unlike clicks, which check only
				// enabled and position.
				if (isVisible && isEnabled && scanCodes.Contains(code, shift, alt, ctrl)) {
					handler(index);
					return true;
				}
				return false;
			}
		}
	}
}
