/*
 * Keeps named variables in scopes chained to a parent and uses them to fill ${name} placeholders
 * in strings. A lookup checks the local values first and then climbs the parent chain. A write
 * always goes to the local scope, so a child can shadow a parent's value without changing it.
 */
namespace Quavovel.MessageMapping
{
    using System;
    using System.Text.RegularExpressions;
    using System.Collections.Specialized;

    public class MessageEnvironment
    {
        #region Поля
        private MessageEnvironment parent;

        /// <summary>
        /// Matches ${name}; group 1 is the whole token and group 2 is the name.
        /// </summary>
        private readonly Regex tokenRegex = new Regex(@"(\$\{([^${}]+)\})");

        /// <summary>
        /// The local variables. With its default constructor, NameValueCollection compares keys
        /// case-insensitively.
        /// </summary>
        private NameValueCollection keypairs = new NameValueCollection();
        #endregion

        #region Конструкторы
        /// <summary>
        /// Создает экземпляр класса <see cref="MessageEnvironment" />.
        /// </summary>
        public MessageEnvironment()
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="MessageEnvironment" />.
        /// </summary>
        /// <param name="parent">Родительское окружение.</param>
        public MessageEnvironment(MessageEnvironment parent)
        {
            this.parent = parent;
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Возвращает или устанавливает значение по ключу.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <returns>Значение, соответствующее ключу.</returns>
        public string this[string key]
        {
            // Walks up the chain until some scope has the key: with a parent holding Host=a and a
            // child holding Port=80, child['Host'] is 'a'. A key stored with a null value counts
            // as absent, so the lookup goes on to the parent. If no scope has the key,
            // MissingVariableException is thrown.
            get
            {
                string localKey = keypairs[key];

                if (localKey != null)
                {
                    return localKey;
                }

                if (parent != null)
                {
                    return parent[key];
                }

                throw new MissingVariableException(key);
            }
            set
            {
                keypairs[key] = value;
            }
        }
        #endregion

        #region Методы
        /// <summary>
        /// Замещает переменные в строке их значениями.
        /// </summary>
        /// <param name="source">Строка с переменными.</param>
        /// <returns>Строка с замещенными переменными.</returns>
        public string ReplaceTokens(string source)
        {
            // Unlike the check templates, an unknown name here is an error: the lookup throws and
            // the exception is rethrown as ArgumentException for source. With Host=a and Port=80,
            // '${Host}:${Port}' gives 'a:80'. The error message shows the string with the tokens
            // already replaced before the failure.
            try
            {
                if (tokenRegex.IsMatch(source))
                {
                    MatchCollection mc = tokenRegex.Matches(source);

                    foreach (Match m in mc)
                    {
                        string token = m.Groups[1].Value;
                        string key = m.Groups[2].Value;
                        string value = this[key];
                        source = source.Replace(token, value);
                    }
                }

                return source;
            }
            catch (MissingVariableException mve)
            {
                throw new ArgumentException(
                    "Строка запроса использует несуществующие переменные. Запрос: '" + source + "'.", "source", mve);
            }
        }

        /// <summary>
        /// Возвращает родительское окружение.
        /// </summary>
        public MessageEnvironment Parent
        {
            get
            {
                return parent;
            }
        }
        #endregion
    }
}
