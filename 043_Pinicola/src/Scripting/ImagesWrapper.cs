using System;
using System.Drawing;
using System.IO;

namespace Pinicola.Scripting {
	public class ImagesWrapper {
		public ImagesWrapper() {}

		/// <summary>
		/// Создает новое изображение с указанным именем по указанному пути.
		/// </summary>
		/// <param name="name">Имя нового изображения.</param>
		/// <param name="filename">Путь к файлу с новым изображением.</param>
		public void CreateImage(string name, string filename) {
			Bitmap bmp = null;
			
			// Names are unique: adding a name that already exists is refused before the file is
			// read.
			if (Manager.Instance.ImageManager.GetImage(name) != null)
				throw new ArgumentException("Изображение с именем '" + name + "' уже существует.", "name");
			
			// Relative paths are resolved against the manager's base path.
			if (!Path.IsPathRooted(filename))
				filename = Path.Combine(Manager.Instance.BasePath, filename);

			try {
				bmp = new Bitmap(filename);
			} catch (ArgumentException e) {
				throw new ArgumentException("Файла с именем '" + filename + "' не существует.", "filename", e);
			}
				
			Manager.Instance.ImageManager.AddImage(name, bmp);
		}
	}
}
