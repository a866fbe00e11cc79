namespace Pinicola.Scripting
{
	/// <summary>
	/// Глобальный объект сценариев "Interface": экраны и изображения.
	/// </summary>
	public class Interface
	{
		private ScreensWrapper screens = new ScreensWrapper();
		private ImagesWrapper images = new ImagesWrapper();

		public ScreensWrapper Screens
		{
			get { return screens; }
		}

		public ImagesWrapper Images
		{
			get { return images; }
		}
	}
}
