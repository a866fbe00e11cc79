using System.Collections;
using System.Reflection;

namespace Pinicola.Activity
{
	/// <summary>
	/// Хранилище обработчиков.
	/// </summary>
	internal class HandlersPool
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Пул обработчиков.
		/// </summary>
		private ArrayList pool;

		/// <summary>
		/// Инициализирует экземпляр класса HandlerPool.
		/// </summary>
		public HandlersPool()
		{
			// Handlers are kept in insertion order, and Process visits them in that order.
			pool = new ArrayList();
		}

		/// <summary>
		/// Добавляет обработчик в пул.
		/// </summary>
		/// <param name="handler">Добавляемый обработчик.</param>
		public void AddHandler(Handler handler)
		{
			pool.Add(handler);
		}

		/// <summary>
		/// Обрабатывает событие.
		/// </summary>
		/// <param name="e">Событие, вызывающее обработку.</param>
		public void Process(Event e)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Обратывается событие " + e.Name + ".");
			}

			// Every handler whose event name matches runs, not just the first; duplicates
			// registered twice run twice. A handler that throws stops the remaining ones.
			foreach(Handler h in pool)
			{
				if(h.EventName == e.Name)
				{
					if(log.IsDebugEnabled)
					{
						log.Debug("Событие обрабатывается обработчиком " + h.Name + ".");
					}

					h.DoAction();
				}
			}
		}

		/// <summary>
		/// Возвращает обработчик, зарегистрированный с указанным именем, 
		/// или null если обработчик с таким именем не найден.
		/// </summary>
		/// <param name="name">Имя обработчика.</param>
		/// <returns>Обработчик или null, если обработчик не найден.</returns>
		public Handler GetHandler(string name)
		{
			// Returns the first handler with the given name; later handlers sharing that name are
			// never found here.
			foreach(Handler h in pool)
			{
				if(h.Name == name)
					return h;
			}

			return null;
		}

		/// <summary>
		/// Стирает все обработчики.
		/// </summary>
		public void Clear()
		{
			pool.Clear();
		}
	}
}
