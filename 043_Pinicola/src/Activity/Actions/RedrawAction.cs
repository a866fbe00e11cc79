/*
 * Repaints one control of the active screen. On each run, tokens in the stored control name are
 * replaced. The control is then fetched from the interface manager's active screen and
 * invalidated.
 */
using System;
using System.Reflection;

using log4net;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие перерисовывания указанного элемента управления.
	/// </summary>
	internal class RedrawAction : Action
	{
		#region Поля

		/// <summary>
		/// Отладочный логгер.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Имя элемента управления, который нужно перерисовать.
		/// </summary>
		private string name;

		#endregion Поля

		public RedrawAction(string name)
		{
			// Only an empty string is rejected here; a null name is stored as is.
			if (name == string.Empty)
				throw new ArgumentException("Данный параметр не может быть пустым.", "name");

			this.name = name;
		}

		#region Методы

		/// <summary>
		/// Выполнение действия.
		/// </summary>
		public override void DoAction()
		{
			if (log.IsDebugEnabled)
			{
				log.Debug("Выполняется действие RedrawAction для элемента управления " + 
					name + ".");
			}

			Visualization.InterfaceManager interfaceManager = Manager.Instance.InterfaceManager;

			try
			{
				string noTokenName = Manager.Instance.VariableManager.ReplaceTokens(name);
				Visualization.Controls.BaseControl control = interfaceManager.ActiveScreen.GetControl(noTokenName);
				control.Invalidate();
			}
			catch (ArgumentException e)
			{
				// A failed lookup that throws ArgumentException is rewrapped as
				// ExecutionException, so callers see it as a failure of the action.
				throw new ExecutionException("Ошибка перерисовки: не найден элемент управления.", e);
			}
		}
	
		#endregion Методы
	}
}
