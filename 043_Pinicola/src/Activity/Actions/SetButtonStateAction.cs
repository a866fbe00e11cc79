using System;
using System.Reflection;

using Pinicola.Visualization;
using Pinicola.Visualization.Controls;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Класс, описывающий действие, которое меняет состояние кнопки
	/// (включает или выключает).
	/// </summary>
	/// <remarks>
	/// При обращении к кнопке, которой нету на активном экране,
	/// кнопка будет найдена на неактивном экране и при этом не
	/// сработает lazy инициализация.
	/// </remarks>
	internal class SetButtonStateAction : Action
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
		/// <param name="name">Имя кнопки.</param>
		public SetButtonStateAction(string name, bool enabled)
		{
			// Only the empty string is rejected. A null name reaches token replacement at run
			// time.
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
				log.Debug("Выполняется действие SetButtonStateAction.");
			}
			
			// Получаем ссылку на интерфейсный менеджер.
			InterfaceManager interfaceManager = Manager.Instance.InterfaceManager;

			// Заменяем переменные в имени кнопки.
			string buttonName = Manager.Instance.VariableManager.ReplaceTokens(name);

			// Получаем кнопку по имени.
			BaseControl control = interfaceManager.GetControl(buttonName);

			// A missing name has already raised ArgumentException inside GetControl. Here the
			// control exists but may not be a Button, and that case leads to the exception below.
			Button button = control as Button;
			// Если кнопка не найдена, то генерируем исключение,
			// иначе включаем/выключаем кнопку в соответствии с состоянием.
			if (button != null)
			{
				button.Enabled = enabled;
			}
			else
			{
				// The message shows the name as configured, before token replacement.
				throw new ExecutionException("Не найдена кнопка с именем " + name + ".");
			}
		}
	}
}
