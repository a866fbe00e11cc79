/*
 * Turns a semicolon-separated key=value request string into a binary-serialized request, and a
 * binary reply back into a key=value string. Convert(string) parses the text with Keypairs.parse
 * and branches on the type field. It then validates the required fields with the regexes, builds a
 * CheckPaymentRequest or CreatePaymentRequest, serializes it and wraps the bytes in a Request
 * flagged synchronous or not. Convert(IReply) deserializes a Response and formats its key and
 * state, and failures surface as ConversionException.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections;
using System.Collections.Specialized;

using PriveRix;

using SydeVia.CustomizablePayment.Messages;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.CustomizablePayment.RequestConvertor
{
  /// <summary>
  /// Запрос системе к Агами.
  /// </summary>
  public class Request : IRequest
  {
    byte[] content;
    bool synchronous;

    /// <summary>
    /// Keeps the given array reference as is; Content exposes it as object, so readers must cast
    /// back to byte[].
    /// </summary>
    public Request(byte[] content, bool synchronous)
    {
      this.content = content;
      this.synchronous = synchronous;
    }

    /// <summary>
    /// Содержание запроса.
    /// </summary>
    public object Content
    {
      get
      {
        return content;
      }
    }

    /// <summary>
    /// true для синхронного запроса. false - для асинхронного.
    /// </summary>
    public bool Synchronous
    {
      get
      {
        return synchronous;
      }
    }
  }

  /// <summary>
  /// Конвертор запросов
  /// </summary>
  public class Convertor : IRequestConvertor
  {
    const string name = "CustomizablePayment";
    const int maxContentLength = 1024;

    /// <summary>
    /// Only letters, digits and underscores pass, and \w* also accepts an empty provider.
    /// </summary>
    readonly Regex regexProvider = new Regex(@"^\w*$");
    /// <summary>
    /// Sums need digits, the current culture's decimal separator and exactly two decimals, e.g.
    /// 10.00 where the separator is '.' or 10,00 where it is ','; Convert.ToDecimal below uses the
    /// same culture, so a matching string parses.
    /// </summary>
    readonly Regex regexNetSum = new Regex(@"^\d+\" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + @"\d{2}$");
    readonly Regex regexGrossSum = new Regex(@"^\d+\" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + @"\d{2}$");
    /// <summary>
    /// Keys must be exactly 20 digits.
    /// </summary>
    readonly Regex regexKey = new Regex(@"^\d{20}$");

    Hashtable parameters = new Hashtable();

    public Convertor()
      : base()
    {
    }

    /// <summary>
    /// Конвертировать пакет.
    /// </summary>
    public IRequest Convert(string requestString)
    {
      NameValueCollection keypairs;
      try
      {
        keypairs = Keypairs.Keypairs.parse(requestString);
      }
      catch(ArgumentException e)
      {
        throw new ConversionException("Ошибка преобразования запроса: неправильно сформированная строка запроса.", e);
      }
      string type = keypairs["type"];
      // Removing type matters for the pay branch, where every pair left after the named fields are
      // removed becomes the payment's free-form data.
      keypairs.Remove("type");
      // A missing type gives null, matches neither branch and ends in the unknown-type exception.
      if (type == "check")
      {
        string key = keypairs["key"];
        // A missing key gives null, which fails the format check like a malformed one.
        if (key == null || !regexKey.IsMatch(key))
        {
          throw new ConversionException("Ошибка преобразования запроса: поле 'key' не соответствует формату.");
        }
        CheckPaymentRequest request = new CheckPaymentRequest(key);
        try
        {
          BinarySerializer serializer = new BinarySerializer();
          serializer.Serialize(request);   
          // Checks are flagged synchronous, payments below asynchronous.
          return new Request(serializer.ToArray(), true);
        }
        catch(BinarySerializerException e)
        {
          throw new ConversionException("Ошибка преобразования запроса: невозможно сериализовать запрос.", e);
        }
      }
      else if (type == "pay")
      {
        string net_sum_str = keypairs["net_sum"];
        if (net_sum_str == null || !regexNetSum.IsMatch(net_sum_str))
        {
          throw new ConversionException("Ошибка преобразования запроса: поле 'net_sum' не соответствует формату.");
        }
        decimal net_sum = System.Convert.ToDecimal(net_sum_str);
        keypairs.Remove("net_sum");

        string gross_sum_str = keypairs["gross_sum"];
        if (gross_sum_str == null || !regexNetSum.IsMatch(gross_sum_str))
        {
          throw new ConversionException("Ошибка преобразования запроса: поле 'gross_sum' не соответствует формату.");
        }
        decimal gross_sum = System.Convert.ToDecimal(gross_sum_str);
        keypairs.Remove("gross_sum");

        string provider = keypairs["provider"];
        if (provider == null || !regexProvider.IsMatch(provider))
        {
          throw new ConversionException("Ошибка преобразования запроса: поле 'provider' не соответствует формату.");
        }
        keypairs.Remove("provider");

        string key = keypairs["key"];
        if (key == null || !regexKey.IsMatch(key))
        {
          throw new ConversionException("Ошибка преобразования запроса: поле 'key' не соответствует формату.");
        }
        keypairs.Remove("key");

        // Example:
        // type=pay;net_sum=10.00;gross_sum=10.50;provider=abc;key=12345678901234567890;phone=123
        // leaves only phone=123, so data is "phone=123". The limit counts characters of this
        // rebuilt string, not of the original request.
        string data = Keypairs.Keypairs.build(keypairs);
        if (data.Length > maxContentLength)
        {
          throw new ConversionException("Ошибка преобразования запроса: длина содержимого запроса " + data.Length + " превышает максимально допустмую (" + maxContentLength + " символа).");
        }

        CreatePaymentRequest request = new CreatePaymentRequest(net_sum, gross_sum, provider, data, key);

        try
        {
          BinarySerializer serializer = new BinarySerializer();
          serializer.Serialize(request);   
          return new Request(serializer.ToArray(), false);
        }
        catch(BinarySerializerException e)
        {
          throw new ConversionException("Ошибка преобразования запроса: невозможно сериализовать запрос.", e);
        }
      }
      else
      {
        throw new ConversionException("Ошибка преобразования запроса: неизвестный тип запроса '" + type + "'.");
      }
    }

    /// <summary>
    /// Конвертировать пакет.
    /// </summary>
    public string Convert(IReply reply)
    {
      string replyString;
      // Only byte[] content is handled; anything else is rejected before deserializing.
      if (reply.Content is byte[])
      {
        try
        {
          BinaryDeserializer deserializer = new BinaryDeserializer((byte[])reply.Content);
          Response response = (Response)deserializer.Deserialize(typeof(Response));
          // The reply uses the same key=value;key=value form that Keypairs.parse reads.
          replyString = "key=" + response.Key + ";state=" + response.State;
        }
        catch (BinarySerializerException e)
        {
          throw new ConversionException("Ошибка конвертации пакета.", e);
        }
      }
      else
      {
        throw new ConversionException("Конвертор " + GetType().FullName + " не умеет работать с ответами " + reply.GetType().Name + ".");
      }
      return replyString;
    }

    /// <summary>
    /// Название конвертора.
    /// </summary>
    public string Name
    {
      get
      {
        return name;
      }
    }

  }
}
