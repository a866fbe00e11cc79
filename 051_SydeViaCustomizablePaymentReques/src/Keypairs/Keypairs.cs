/*
 * Reads and writes strings of the form key1=value1;key2=value2, which Convertor uses to split
 * incoming requests and to rebuild leftover pairs into payment data. parse checks the whole string
 * with one anchored regex, then checks separators.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

namespace SydeVia.CustomizablePayment.RequestConvertor.Keypairs
{
  /// <summary>
  /// Класс, реализующий работу с строками, содержащими пары ключ-значение в формате
  /// key1=value1;key2=value2
  /// </summary>
  public class Keypairs
  {
    private Keypairs()
      : base()
    {
    }

    /// <summary>
    /// Разбор строки, содержащей пары ключ-значение.
    /// </summary>
    /// <param name="expr">Строка, содержащая пары ключ-значение.</param>
    /// <returns>nameValueCollection, содержащая пары ключ-значение.</returns>
    public static NameValueCollection parse(string expr)
    {
      // Values may be empty but cannot hold whitespace or ';'; the separator is optional per pair
      // so the last may omit it.
      Regex regexpKeypairs = new Regex(@"^\s*(?<keypair>\s*(?<key>\w+)\s*=\s*(?<value>[^\s;]*)\s*(?<separator>[;]?)\s*)*$");
      Match matchKeypairs = regexpKeypairs.Match(expr);
      GroupCollection groups = matchKeypairs.Groups;
      CaptureCollection captures = groups[0].Captures;
      // A failed match leaves the whole-match group without a capture, so the string is not in
      // key=value form.
      if (captures.Count != 1)
      {
        throw new ArgumentException("Неправильно сформированное выражение");
      }
      NameValueCollection keypairs = new NameValueCollection();
      int count = groups["keypair"].Captures.Count;
      if (count > 0)
      {
        captures = groups["separator"].Captures;
        // Every pair but the last needs ';': "a=1 b=2" matches the regex yet is rejected here,
        // while "a=1;b=2;" passes.
        for (int i = 0; i < count - 1; i++)
        {
          if (captures[i].ToString() != ";")
          {
            throw new ArgumentException("Неправильно сформированное выражение: между каждой парой ключ-значение должен стоять разделитель ';'");
          }
        }
      }
      CaptureCollection keyCollection = groups["key"].Captures;
      CaptureCollection valueCollection = groups["value"].Captures;
      // Empty input yields an empty collection; duplicate keys are all added.
      for (int j = 0; j < count; j++)
      {
        keypairs.Add(keyCollection[j].ToString(), valueCollection[j].ToString());
      }
      return keypairs;
    }

    /// <summary>
    /// Склейка строки из пар ключ-значение.
    /// </summary>
    public static string build(NameValueCollection keypairs)
    {
      // keypairs[key] joins duplicate keys' values with commas, so they come out as one pair.
      string content = "";
      foreach(string key in keypairs.AllKeys)
      {
        if (content.Length != 0)
        {
          content += ';';
        }
        content += key + '=' + keypairs[key];
      } 
      return content;
    }
  }
}
