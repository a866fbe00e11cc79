using System.Collections;
using System.Windows.Forms;
using log4net;

namespace Pinicola.Visualization
{
	/// <summary>
	/// Класс управляет ресурсами звуками
	/// </summary>
	class SoundManager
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
		public SoundManager()
		{
		}
		#endregion
		
		#region Методы
		/// <summary>
		/// Добавляет в менеджер ресурс
		/// </summary>
		/// <param name="name">Имя ресурса</param>
		/// <param name="sound">Ресурс – звук</param>
		public void AddSound(string name, Sound sound)
		{
			// Duplicate or null names throw from Hashtable.Add.
			Hashtable.Synchronized(resources).Add(name, sound);
		}
		
		/// <summary>
		/// Удаляет все ресурсы из менеджера
		/// </summary>
		public void Clear()
		{
			resources.Clear();
		}
		
		/// <summary>
		/// Возвращает ресурс (звук) по имени
		/// </summary>
		/// <param name="name">Имя ресурса(звука)</param>
		/// <returns></returns>
		public Sound GetSound(string name)
		{
			// преобразование имени для поиска в хэш-таблице
			string nameZ = name as string;
			
			// получение в локальную переменную типа Sound
			Sound sound = Hashtable.Synchronized(resources)[nameZ] as Sound;
			
						// возвращение найденного ресурса
			return sound;
		}

		#endregion
		
	}
}
