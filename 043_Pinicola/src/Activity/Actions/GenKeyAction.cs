/*
 * Fills an existing variable with a newly generated key. At execution time both the variable name
 * and the key length go through token replacement. The length is then parsed as an integer and
 * passed to the shared key generator, and the result is written into the variable and stored back
 * through the variable manager.
 */
using System;
using Pinicola.Activity.Variables;
using SydeVia.Hatch.Common.KeyGeneration;
using log4net;
using System.Reflection;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие генерации ключа.
	/// </summary>
    internal class GenKeyAction : Action
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Имя переменной.
        /// </summary>
        private string variableName;
        /// <summary>
        /// Длина ключа.
        /// </summary>
        private string keyLength;

		/// <summary>
		/// Инициализирует экземпляр класса <see cref="GenKeyAction"/>.
		/// </summary>
		/// <param name="variableName">Имя переменной для сохранения ключа. Должно быть определено заранее.</param>
		/// <param name="keyLength">Длина ключа.</param>
        public GenKeyAction(string variableName, string keyLength) 
        {
            // Only the empty string is rejected here. Any other value is kept as given and
            // resolved only when DoAction runs.
            if (variableName == string.Empty) 
            {
                throw new ArgumentException("Имя переменной не может быть пустым.", "variableName");
            }

            this.variableName = variableName;
            this.keyLength = keyLength;
        }

		#region Обязательный для всех классов-действий метод экземпляра
		/// <summary>
		/// Выполняет действие - генерация ключа.
		/// </summary>
        public override void DoAction() 
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Выполняется действие GenKeyAction.");
            }

            string currentVariableName = Manager.Instance.VariableManager.ReplaceTokens(variableName);
            string currentKeyLength = Manager.Instance.VariableManager.ReplaceTokens(keyLength);

            // The variable must already exist under the resolved name. The key is written into it;
            // no new variable is created.
            Variable var = Manager.Instance.VariableManager.GetVariable(currentVariableName);
            var.FromString(Generate(currentKeyLength));
            Manager.Instance.VariableManager.UpdateVariable(var);
        }
        #endregion

        /// <summary>
        /// Генерирует ключ.
        /// </summary>
        /// <param name="currentKeyLength">Длина ключа.</param>
        /// <returns>Строка  - ключ.</returns>
        private string Generate(string currentKeyLength)
        {
            try
            {
                // Convert.ToInt32 turns "16" into 16 and a null string into 0. Text such as "abc"
                // raises FormatException, and a value past the Int32 range raises
                // OverflowException; both are rewrapped below as ExecutionException with the inner
                // exception kept.
                int keyLength = Convert.ToInt32(currentKeyLength);
                return UniversalKeyGenerator.Instance.GetNewKey(keyLength);
            }
            catch (System.FormatException ex)
            {
                throw new ExecutionException("Ошибка генерации ключа: неправильный формат длины ключа.", ex);
            }
            catch (System.OverflowException ex)
            {
                throw new ExecutionException("Ошибка генерации ключа: неправильный формат длины ключа.", ex);
            }
        }
	}
}
