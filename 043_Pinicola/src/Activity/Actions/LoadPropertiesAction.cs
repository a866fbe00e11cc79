/*
 * Loads an XML file into variables. Each text node becomes a string value named by the dot-joined
 * path of the elements around it, so <config><db><host>x</host></db></config> sets config.db.host
 * to x. The file name is token-replaced at execution time and, when relative, combined with the
 * manager's base path. A variable that already exists is overwritten through FromString; a missing
 * one is created as a StringVariable and added to the variable manager.
 */
using System;
using log4net;
using System.Xml;
using System.Collections;
using Pinicola.Activity.Variables;
using System.Reflection;
using System.IO;

namespace Pinicola.Activity.Actions
{
	/// <summary>
	/// Действие загрузки файла с именованными параметрами.
	/// </summary>
    internal class LoadPropertiesAction: Action
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Имя файла
        /// </summary>
        private string fileName;
		/// <summary>
		/// Инициализирует экземпляр класса <see cref="LoadPropertiesAction"/>.
		/// </summary>
		/// <param name="fileName">Имя файла.</param>
		public LoadPropertiesAction(string fileName) 
		{
            // Both null and empty are rejected at construction. An empty name produced later by
            // token replacement is handled in DoAction.
            if (fileName == null || fileName == string.Empty) 
            {
                throw new ArgumentNullException("fileName", "Имя файла не может быть пустым.");
            }

			this.fileName = fileName;
		}

        #region Обявляем публичный метод экземпляра обязательный для всех классов-действий
		/// <summary>
        /// Выполняет действие - загружает файл с именованными параметрами.
        /// </summary>
		public override void DoAction() 
        {
            string currentFileName = Manager.Instance.VariableManager.ReplaceTokens(fileName);
            
            if (log.IsDebugEnabled)
            {
                log.Debug("Выполняется действие LoadPropertiesAction(" + currentFileName + ").");
            }

            // Token replacement can still yield an empty name. That case is only logged and loads
            // nothing.
            if (currentFileName != string.Empty)
            {
                if (!Path.IsPathRooted(currentFileName))
                {
                    // Делаем полный путь необходимой строки.
                    currentFileName = Path.Combine(Manager.Instance.BasePath, currentFileName);
                }
                
                LoadProperties(currentFileName);
            }
            else
            {
                log.Error("Получено пустое имя для загрузки файла.");
            }
		}
		#endregion

        /// <summary>
        /// Загружает файл с именами параметров.
        /// </summary>
	    /// <param name="currentFileName">Искомое имя файла.</param>
        private void LoadProperties(string currentFileName)
        {
            try
            {
                Stack names = new Stack();

                XmlTextReader reader;
                reader = new XmlTextReader(currentFileName);
                // With no resolver, the reader does not fetch external resources such as
                // referenced DTDs or entities.
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Входим в элемент '" + reader.Name + "'");
                            }
                            // Self-closing elements produce no EndElement node. Pushing them would
                            // leave an extra name that is never popped and would corrupt every
                            // later key.
                            if (!reader.IsEmptyElement)
                            {
                                names.Push(reader.Name);
                            }
                            break;
                        case XmlNodeType.Text:
                            // The key is built from the elements open at this point. With mixed
                            // content, text inside an element that also has child elements is
                            // keyed by that element's own path.
                            string key = FormatVariableName(names);
                            
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Считана переменная " + key + "=" + reader.Value);
                            }
                            
                            try
                            {
                                // When this lookup fails with MissingVariableException, the catch
                                // below creates the variable with the text as its value.
                                Variable var = Manager.Instance.VariableManager.GetVariable(key);
                                
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("Обновляем переменную '" + key + "'.");
                                }
                                
                                var.FromString(reader.Value);
                            }
                            catch (MissingVariableException)
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("Создаем переменную '" + key + "'.");
                                }
                                
                                Variable newVar = new StringVariable(key, reader.Value);
                                Manager.Instance.VariableManager.Add(newVar);
                            }

                            break;
                        case XmlNodeType.EndElement:
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Выходим из элемента '" + reader.Name + "'");
                            }

                            // Each pop matches a push made for a non-empty start element. A pop on
                            // an empty stack raises InvalidOperationException, which is caught and
                            // logged below.
                            names.Pop();
                            break;
                        case XmlNodeType.Attribute:
                            // Игнорируем атрибуты
                            break;
                    }
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML is logged rather than rethrown, so variables set before the error
                // keep their new values and the action completes. Exception types other than the
                // two caught here propagate to the caller.
                log.Error("Ошибка чтения файла свойств.", ex);
            }
            catch (InvalidOperationException ex)
            {
                log.Error("Ошибка работы со стеком имен.", ex);
            }
        }

        /// <summary>
        /// Формирует имя переменной по текущему стеку элементов XML.
        /// </summary>
        /// <param name="names">Стек имен элементов XML.</param>
        /// <returns> Имя переменной по текущему стеку элементов XML.</returns>
        private string FormatVariableName(Stack names)
        {
            string result = string.Empty;

            // A Stack enumerates from the most recently pushed name down to the root, so each name
            // is prepended. For the stack host, db, config the result grows from host to db.host
            // to config.db.host. An empty stack yields an empty string.
            foreach(string name in names)
            {
                if (result != string.Empty)
                {
                    result = "." + result;
                }

                result = name + result;
            }
            
            return result;
        }
    }
}
