/*
 * An action that switches the interface to a named screen. The constructor stores the raw name,
 * and each DoAction call resolves variable tokens in it and hands the result to the interface
 * manager.
 */
using System;
using log4net;
using System.Reflection;

namespace Pinicola.Activity.Actions
{
    /// <summary>
    /// Смена активного экрана
    /// </summary>
    class ActivateScreenAction : Action
    {
        //Класс для записи логов
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Имя экрана
        /// </summary>
        String screenName;

	    public ActivateScreenAction(String screenName)
		{
            // Only the empty string is rejected here; a null name passes this check and is stored.
            if (screenName == String.Empty)
            {
                throw new ArgumentException(
					"Ошибка создания ActivateScreenAction: имя переменной не может быть пустым.", "screenName");
            }

            this.screenName = screenName;
        }

        public override void DoAction()
        {
			if (log.IsDebugEnabled)
			{
	            log.Debug("Выполняется действие ActivateScreenAction.");
			}


            // замена токенов в имени экрана перед активацией
            String screenName_ = Manager.Instance.VariableManager.ReplaceTokens(screenName);

            // Tokens are resolved on every call, not at construction, so the same action can open
            // different screens as variables change.
            Manager.Instance.InterfaceManager.SetActiveScreen(screenName_);
        }
    }
}
