/*
 * Turns an XML check template into print commands on an ICheck. A caller builds one descriptor per
 * Check element and later calls GetCheck with a 'key=value;' parameter string. GetCheck first
 * loads those pairs into the shared convertions table, then walks the Lines children in document
 * order and dispatches each element by name to text, feed, table, barcode or sale handling. Line
 * text, column values, barcode text and sale fields all pass through ReplaceTokens, which fills
 * ${key} placeholders from that table. The helpers that read attributes rethrow their parse
 * failures as ArgumentException, so AddToCheck can log and skip a bad line while the rest of the
 * check is still built.
 */
namespace Quavovel
{
    using System;
    using System.Reflection;
    using System.Xml;
    using System.Text.RegularExpressions;
    using System.Collections;

    using EldeLia;

    using log4net;

    internal class CheckDescriptor
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Matches ${key} placeholders. Group 1 is the whole token and group 2 is the key, which
        /// may not contain '$', '{' or '}'. For example, 'Total ${Sum}' yields the token '${Sum}'
        /// and the key 'Sum'.
        /// </summary>
        private static readonly Regex tokenRegex = new Regex(@"(\$\{([^${}]+)\})");

        /// <summary>
        /// Parameter strings have the form key=value;key=value. Items are split on ';' and each
        /// item is then split on '='.
        /// </summary>
        private const char itemsDelimeter = ';';
        private const char itemDelimeter = '=';

        /// <summary>
        /// Element names used by the template. The root element must be named Check, and Lines
        /// holds the printed elements in order.
        /// </summary>
        private const string rootTagName = "Check";
        private const string linesTagName = "Lines";
        private const string lineTagName = "Line";
        private const string tableLineTagName = "TableLine";
        private const string columnTagName = "Column";
        private const string feedTagName = "Feed";
        private const string barcodeTagName = "Barcode";
        private const string saleTagName = "Sale";

        /// <summary>
        /// Reads the text content of Line, Barcode, Sale and Column elements.
        /// </summary>
        private TagValueReader tagReader = new TagValueReader();

        /// <summary>
        /// Token values for the current GetCheck call, keyed by parameter name. The table is
        /// refilled from scratch at the start of each call, so values never carry over from one
        /// check to the next.
        /// </summary>
        Hashtable convertions;

        XmlNode node;
        string type;

        /// <summary>
        /// Accepts only an element named Check and reads its required type attribute, which becomes
        /// the key the descriptor is looked up by. The XML is kept as is and read again on every
        /// GetCheck rather than parsed here.
        /// </summary>
        public CheckDescriptor(XmlNode node)
        {
            if (node.Name != rootTagName)
            {
                throw new IncorrectFormatException("Ошибка создания CheckDescriptor. Неправильный формат описывающего узла.");
            }

            this.node = node;

            type = ((XmlNode) node.Attributes["type"]).Value;
            convertions = new Hashtable();
        }

        /// <summary>
        /// Fills the passed check in place and returns the same instance. The Lines child must
        /// exist, and its children are handled in document order, so the printed order follows the
        /// template. Example: with parameters 'Sum=100;', a Line with text 'Total ${Sum}' adds the
        /// text line 'Total 100'.
        /// </summary>
        public ICheck GetCheck(ICheck check, string parameters)
        {
            // This must run before any line is processed, because ReplaceTokens reads the table it
            // fills.
            this.FillConvertions(parameters);

            XmlNode checkNode = node.SelectSingleNode(linesTagName);

            foreach (XmlNode lineNode in checkNode.ChildNodes)
            {
                this.AddToCheck(check, lineNode);
            }

            return check;
        }
        
        public string Type
        {
            get
            {
                return type;
            }
        }

        private void AddToCheck(ICheck check, XmlNode lineNode)
        {
            string text = string.Empty;
            // Dispatches by element name. Unknown elements, comments and whitespace nodes fall to
            // default and are ignored.
            switch (lineNode.Name)
            {
                case lineTagName:
                    text = tagReader.GetStringValue(lineNode);
                    text = ReplaceTokens(text);
                    // A failure to read the attributes or to add the line only logs a warning.
                    // That one line is dropped and the remaining lines are still printed.
                    try
                    {
                        check.AddTextLine(text, this.GetFont(lineNode));
                    }
                    catch (ArgumentException ae)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.Warn("Не удалось добавить строку к чеку.", ae);
                        }
                    }
                    break;
                case feedTagName:
                    check.AddFeedLine();
                    break;
                // The columns are formatted and joined into one text line, which is printed with
                // the TableLine's own font attributes.
                case tableLineTagName:
                    try
                    {
                        check.AddTextLine(this.FormatTableLine(lineNode), this.GetFont(lineNode));
                    }
                    catch (ArgumentException ae)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.Warn("Не удалось добавить строку к чеку.", ae);
                        }
                    }
                    break;
                case barcodeTagName:
                    log.Debug("Добавляем щтрих-код в чек");
                    text = tagReader.GetStringValue(lineNode);
                    text = this.ReplaceTokens(text);
                    try
                    {
                        check.AddBarcodeLine(text, this.GetBarcodeType(lineNode), this.GetBarcodeHeight(lineNode));
                    }
                    catch (ArgumentException ae)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.Warn("Не удалось добавить штрих-код к чеку.", ae);
                        }
                        // Returning here only skips the success debug message. The effect is
                        // otherwise the same as a break, since nothing follows the switch.
                        return;
                    }
                    log.Debug("Добавили щтрих-код в чек");
                    break;
                case saleTagName:
                    log.Debug("Добавляем продажу в чек");
                    try
                    {
                        check.AddSale(this.GetSaleInformation(lineNode));
                    }
                    catch (ArgumentException ae)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.Warn("Не удалось добавить продажу в чек.", ae);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the font from three required attributes. fontSize is parsed case-insensitively as
        /// a FontType name, and bold and italic are parsed by Convert.ToBoolean, so values such as
        /// 'true' or 'False' work. A missing attribute surfaces as NullReferenceException; that and
        /// every parse error are rethrown as ArgumentException, the only type AddToCheck catches.
        /// </summary>
        private Font GetFont(XmlNode node)
        {
            try
            {
                FontType fontType = (FontType) Enum.Parse(typeof(FontType), ((XmlNode) node.Attributes["fontSize"]).Value, true);
                bool isBold = Convert.ToBoolean(((XmlNode) node.Attributes["bold"]).Value);
                bool isItalic = Convert.ToBoolean(((XmlNode) node.Attributes["italic"]).Value);

                Font font = new Font(fontType, isBold, isItalic);

                return font;
            }
            catch (NullReferenceException nre)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nre);
            }
            catch (ArgumentNullException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nve);
            }
            catch (ArgumentException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nve);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", fe);
            }
        }

        /// <summary>
        /// Parses the barcode's type attribute case-insensitively as a BarcodeType name. An unknown
        /// name makes Enum.Parse throw ArgumentException, which is rewrapped with a
        /// barcode-specific message.
        /// </summary>
        private BarcodeType GetBarcodeType(XmlNode node)
        {
            try
            {
                BarcodeType barcodeType = (BarcodeType) Enum.Parse(typeof(BarcodeType), ((XmlNode) node.Attributes["type"]).Value, true);

                return barcodeType;
            }
            catch (ArgumentNullException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", nve);
            }
            catch (ArgumentException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", nve);
            }
        }

        /// <summary>
        /// Reads the required height attribute as an int. Text that is not a number, or that does
        /// not fit in an int, becomes ArgumentException.
        /// </summary>
        private int GetBarcodeHeight(XmlNode node)
        {
            try
            {
                int barcodeHeight = Convert.ToInt32(((XmlNode) node.Attributes["height"]).Value);

                return barcodeHeight;
            }
            catch (NullReferenceException nre)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", nre);
            }
            catch (ArgumentNullException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", nve);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", fe);
            }
            catch (OverflowException oe)
            {
                throw new ArgumentException("Ошибка чтения параметров штрих-кода.", oe);
            }
        }

        /// <summary>
        /// Builds the sale from the element text as its name, plus the optional quantity and price
        /// attributes. Each value gets token replacement before it is converted, so
        /// price='${Price}' with parameters 'Price=150;' yields a price of 150. An absent attribute
        /// leaves that field as SaleInformation sets it.
        /// </summary>
        private SaleInformation GetSaleInformation(XmlNode node)
        {
            try
            {
                SaleInformation saleInfo = new SaleInformation();

                string name = tagReader.GetStringValue(node);
                saleInfo.Name = ReplaceTokens(name);

                XmlAttribute attribute;
                attribute = node.Attributes["quantity"];
                if (attribute != null)
                {
                    saleInfo.Quantity = Convert.ToInt32(ReplaceTokens(((XmlNode) attribute).Value));
                }

                attribute = node.Attributes["price"];
                if (attribute != null)
                {
                    // Convert.ToDecimal uses the current culture, so the decimal separator in the
                    // substituted value has to match it.
                    saleInfo.Price = Convert.ToDecimal(ReplaceTokens(((XmlNode) attribute).Value));
                }

                return saleInfo;
            }
            catch (NullReferenceException nre)
            {
                throw new ArgumentException("Ошибка чтения параметров продажи.", nre);
            }
            catch (ArgumentNullException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров продажи.", nve);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Ошибка чтения параметров продажи.", fe);
            }
            catch (OverflowException oe)
            {
                throw new ArgumentException("Ошибка чтения параметров продажи.", oe);
            }
        }

        /// <summary>
        /// Replaces each ${key} with its value from convertions; a key that is not there becomes an
        /// empty string instead of failing. Matches are found once on the incoming text, and each
        /// replacement covers every occurrence of that token. Example: with Name=Ann, 'Hi ${Name},
        /// ${Age}' becomes 'Hi Ann, '.
        /// </summary>
        private string ReplaceTokens(string source)
        {
            if (tokenRegex.IsMatch(source))
            {
                MatchCollection mc = tokenRegex.Matches(source);

                foreach (Match m in mc)
                {
                    string token = m.Groups[1].Value;
                    string key = m.Groups[2].Value;
                    string value = string.Empty;
                    if (convertions.Contains(key))
                    {
                        value = (string) convertions[key];
                    }
                    source = source.Replace(token, value);
                }
            }

            return source;
        }

        /// <summary>
        /// Clears the table and reloads it from parameters. Empty items, such as the one after a
        /// trailing ';', are skipped. An item without '=' makes the indexing below throw
        /// IndexOutOfRangeException. A repeated key keeps its last value, so in 'A=1;A=2;' A ends
        /// up as 2.
        /// </summary>
        private void FillConvertions(string parameters)
        {
            convertions.Clear();

            string[] pairs = parameters.Split(itemsDelimeter);

            foreach(string pair in pairs)
            {
                if (pair != string.Empty)
                {
                    string[] parsedPair = pair.Split(itemDelimeter);
                    // Only the text between the first and second '=' becomes the value.
                    convertions[parsedPair[0]] = parsedPair[1];
                }
            }
        }

        /// <summary>
        /// Joins every Column child into one fixed-width string and skips other child elements.
        /// Each column needs a width and an alignment attribute, the alignment being an Alignment
        /// name matched case-insensitively. Example: a width-10 Left column 'Tea' followed by a
        /// width-6 Right column '50' gives 'Tea' and seven spaces, then four spaces and '50'.
        /// </summary>
        private string FormatTableLine(XmlNode node)
        {
            string result = string.Empty;

            // One formatter serves all columns, since it keeps no state between calls.
            ColumnFormatter columnFormatter = new ColumnFormatter();

            try
            {
                int width;
                Alignment alignment;
                string value;

                foreach (XmlNode columnNode in node.ChildNodes)
                {
                    if (columnNode.Name == columnTagName)
                    {
                        width = Convert.ToInt32(((XmlNode) columnNode.Attributes["width"]).Value);
                        alignment = (Alignment) Enum.Parse(typeof(Alignment), ((XmlNode) columnNode.Attributes["alignment"]).Value, true);
                        value = tagReader.GetStringValue(columnNode);
                        value = ReplaceTokens(value);

                        result += columnFormatter.Parse(width, alignment, value);
                    }
                }
            }
            catch (NullReferenceException nre)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nre);
            }
            catch (ArgumentNullException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nve);
            }
            catch (ArgumentException nve)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", nve);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Ошибка чтения параметров строки.", fe);
            }

            return result;
        }
    }
}
