/*
 * Translates between text requests made of name=value pairs and binary payment messages.
 * Convert(string) pulls key, provider, phone_number, gross_sum and net_sum out of the text with
 * regexes, builds a create-payment or a check-payment message, serializes it and wraps the bytes
 * in a Request. Convert(IReply) goes the other way: it deserializes a ResponseMessage from byte
 * content and renders it as text. Serializer failures and input it cannot read both come out as
 * ConversionException. The sum patterns and the decimal parsing both use the current culture's
 * decimal separator, so they stay in step.
 */
using System;
using PriveRix;
using System.Collections;
using System.Text.RegularExpressions;
using System.Globalization;
using SydeVia.Hatch.Common.BinarySerializer;
using SydeVia.MobilePayment.Messages;

namespace SydeVia.MobilePayment.RequestConvertor
{
    public class Convertor : IRequestConvertor
    {
        private const string name = "MobilePayment";

        //провайдер платежей
        private readonly Regex regexProvider = new Regex (
            @"provider\s*=\s*(\w[^;^ ]*)");

        //телефон
        private readonly Regex regexPhoneNumber = new Regex (
            @"phone_number\s*=\s*(\d{10})");
        
        //общая сумма платежа
        private readonly Regex regexGrossSum = new Regex(
            @"gross_sum\s*=\s*(\d+\" 
            + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
            + @"\d{2})");

        //внесенная сумма
        private readonly Regex regexNetSum = new Regex(
            @"net_sum\s*=\s*(\d+\" 
            + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
            + @"\d{2})");

        //ID транзакции
        private readonly Regex regexKey = new Regex(
            @"key\s*=\s*(\d{20})");

        private Hashtable parameters = new Hashtable();

        public Convertor()
        {
        }

        /// <summary>
        /// Returns a create request when the 20-digit key and all four payment fields are found,
        /// and a check request when only the key is found. For example, "key=" followed by 20
        /// digits alone yields a CheckPaymentMessage marked synchronous. With no key it throws.
        /// </summary>
        public IRequest Convert(String request)
        {
            BinarySerializer serializer = new BinarySerializer();
            
            try
            {
                // Without a key nothing is built, and control falls through to the format
                // exception at the end of the method.
                if (this.regexKey.IsMatch(request))
                {
                    string paymentId = this.GetValue(request, this.regexKey);

                    // All four fields must match. If any one is missing, the request is treated as
                    // a status check for the key rather than as an error.
                    if (this.regexProvider.IsMatch(request)
                        && this.regexPhoneNumber.IsMatch(request)
                        && this.regexGrossSum.IsMatch(request)
                        && this.regexNetSum.IsMatch(request))
                    {
                        string provider = this.GetValue(request, this.regexProvider);
                        // The phone pattern takes exactly ten digits after the equals sign, so a
                        // longer run of digits yields only its first ten.
                        string phoneNumber = this.GetValue(request, this.regexPhoneNumber);
                        // ToDecimal parses with the current culture, the same separator the
                        // gross_sum and net_sum patterns were built with. With '.' as the
                        // separator, "gross_sum=150.00" gives 150.00.
                        decimal grossSum = System.Convert.ToDecimal(this.GetValue(request, this.regexGrossSum));
                        decimal netSum = System.Convert.ToDecimal(this.GetValue(request, this.regexNetSum));

                        CreatePaymentMessage message = new CreatePaymentMessage(
                            netSum,
                            grossSum,
                            phoneNumber,
                            provider,
                            paymentId);
                        serializer.Serialize(message);

                        // Payment creation is sent as a non-synchronous request, while the check
                        // below is sent as synchronous.
                        return new Request(serializer.ToArray(), false);
                    }
                    else
                    {
                        CheckPaymentMessage message = new CheckPaymentMessage(paymentId);
                        serializer.Serialize(message);

                        return new Request(serializer.ToArray(), true);
                    }

                }
            }
            catch (BinarySerializerException ex)
            {
                // Serializer failures are wrapped so that callers only ever see
                // ConversionException.
                throw new ConversionException("Ошибка преобразования запроса: ошибка сериализации.", ex);
            }

            throw new ConversionException("Ошибка преобразования запроса: строка запроса находится в неверном формате.");
        }

        public String Convert(IReply reply)
        {
            try
            {
                // Only byte-array content is handled. Any other content type falls through to the
                // exception that names the reply type.
                if (reply.Content is byte[])
                {
                    BinaryDeserializer deserializer = new BinaryDeserializer((byte[])reply.Content);
                    ResponseMessage message = deserializer.Deserialize(typeof(ResponseMessage)) as ResponseMessage;

                    // The output has the form "key=<Key>;state=<State>".
                    return "key=" + message.Key + ";state=" + message.State;
                }
            }
            catch (BinarySerializerException ex)
            {
                throw new ConversionException("Ошибка преобразования запроса: ошибка десериализации.", ex);
            }

            throw new ConversionException("Конвертор " + this.GetType().FullName +
                " не умеет работать с ответами " + reply.GetType().Name + ".");
        }

        public String Name
        {
            get { return name; }
        }

        //найти значение параметра
        private string GetValue (string request, Regex regex)
        {
            // Returns the first capture group of the last match, so a parameter given more than
            // once takes its final value. With no match the result stays empty, which callers
            // avoid by checking IsMatch first.
            string result = string.Empty;
            MatchCollection matches = regex.Matches(request);

            foreach (Match match in matches)
            {
                result = match.Groups[1].Value;
            }

            return result;
        }
    }
}
