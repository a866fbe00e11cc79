using System;
using System.Reflection;

using Pinicola.Visualization;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс, описывающий действие, которое меняет состояние таймера
	/// (включает или выключает).
	/// </summary>
	internal class SetTimerStateAction : Action
	{
		/// <summary>
		/// Объект для ведения логгирования.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Переменные для хранения свойств.
		/// </summary>
		private string name;
		private bool enabled;


		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="name">Имя таймера.</param>
		public SetTimerStateAction(string name, bool enabled)
		{
			// Only the empty string is rejected here. A null name passes this check and reaches
			// token replacement at run time.
			if( name == String.Empty )
			{
				throw new ArgumentException("Данный параметр не может быть пустым.", "name");
			}

			this.name = name;
			this.enabled = enabled;
		}

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction()
		{
			if( log.IsDebugEnabled )
			{
				log.Debug("Выполняется действие SetTimerStateAction.");
			}
			
			// Получаем ссылку на интерфейсный менеджер.
			InterfaceManager interfaceManager = Manager.Instance.InterfaceManager;

			// Заменяем переменные в имени таймера.
			string timerName = Manager.Instance.VariableManager.ReplaceTokens(name);

			// Получаем таймер по имени.
			Chronometer chronometer = interfaceManager.GetChronometer(timerName);

			// Если таймер не найден, то генерируем исключение,
			// иначе включаем/выключаем таймер в соответствии с состоянием.
			if( chronometer != null )
			{
				// The timer is looked up anew on every run, so a name built from variables can
				// point at a different timer each time.
				chronometer.Enabled = enabled;
			}
			else
			{
				// The message carries the name after token replacement, so it shows the timer that
				// was actually looked for.
				throw new ExecutionException("Не найден таймер с именем " + timerName + ".");
			}
		}
	}
}
