using System.Collections;
using System.Drawing;
using log4net;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Класс управляет ресурсами изображениями
	/// </summary>
	class ImageManager
	{
		#region Поля
		/// <summary>
		/// Список доступных ресурсов
		/// </summary>
		private Hashtable resources = new Hashtable();
		#endregion
		
		#region Конструкторы
		/// <summary>
		/// Конструктор
		/// </summary>
		public ImageManager()
		{
		}
		#endregion
		
		#region Методы
		/// <summary>
		/// Добавляет в менеджер ресурс
		/// </summary>
		/// <param name="name">Имя ресурса</param>
		/// <param name="image">Ресурс – изображение</param>
		public void AddImage(string name, Bitmap image)
		{
			// Add throws on a duplicate name and on a null name.
			Hashtable.Synchronized(resources).Add(name, image);
		}
		
		/// <summary>
		/// Удаляет все ресурсы из менеджера
		/// </summary>
		public void Clear()
		{
			// Clear goes through the unsynchronized table, unlike Add and GetImage.
			resources.Clear();
		}
		
		/// <summary>
		/// Возвращает ресурс (изображение) по имени
		/// </summary>
		/// <param name="name">Имя ресурса(изображения)</param>
		/// <returns></returns>
		public Bitmap GetImage(string name)
		{
            if(name == null)
            {
                return null;
            }
			// преобразование имени для поиска в хэш-таблице
			string nameZ = name as string;
			
			// получение в локальную переменную типа Bitmap
			Bitmap image = Hashtable.Synchronized(resources)[nameZ] as Bitmap;
			
			// возвращение найденного ресурса
			return image;
		}
		
		/// <summary>
		/// Возвращает ресурс (изображение) по имени с заданными параметрами DPI
		/// </summary>
		/// <param name="name">Имя ресурса(изображения)</param>
		/// <param name="DpiX">Размер точки по горизонтали</param>
		/// <param name="DpiY">Размер точки по вертикали</param>
		/// <returns></returns>
		public Bitmap GetImage(string name, float DpiX, float DpiY)
		{
            // A null name returns null, and Numbox then fills the cell with grey.
            if(name == null)
            {
                return null;
            }
			// преобразование имени для поиска в хэш-таблице
			string nameZ = name as string;
			
			// получение в локальную переменную типа Bitmap
			Bitmap image = Hashtable.Synchronized(resources)[nameZ] as Bitmap;

			// изменение настроек DPI
            if (image != null)
            {
                // SetResolution changes the shared stored bitmap, so the last caller's DPI applies
                // to every user.
                image.SetResolution(DpiX, DpiY);
            }
			
			// возвращение найденного ресурса
			return image;
		}
		#endregion
	}
}
