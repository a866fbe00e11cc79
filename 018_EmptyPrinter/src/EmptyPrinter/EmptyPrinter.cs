using System.Collections ;
using System.Drawing ;
using System.Xml ;
using QuavovelDeviceInterface ;
using EldeLia ;

#region Using directives

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

#endregion

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//

#region Version

// Версии устройств согласно ревизии SVN.
// Каждый проект в своем файле SharedAssemblyInfo.cs должен содержать версию, равную числу вида MAJOR.MINOR.BUILD.REVISION, где
// * MINOR устанавливается равным 1
// * BUILD устанавливается равным UTC дате в модифицированном формате yymm, где
//   * yy - две последних цифры года
//   * mm - две цифры месяца от 01 до 12
// * REVISION устанавливается равным номеру ревизии SVN
//
// Таким образом результирующее число имеет вид major.1.yymm.revision

[assembly: AssemblyVersion("0.5.1.1610")]

#endregion

namespace EmptyPrinter
{
  /// <summary>
  /// Обобщенный класс накопительного принтера
  /// </summary>
  public class EmptyPrinterClass : IPrinter, IDevice
  {
    // Описания событий.
    /// <summary>
    /// Событие нескольких типов вызывается после успешной печати чека.
    /// </summary>
    public event VoidHandler Printed ;
    /// <summary>
    /// Событие вызывается до работы с принтером для определения того, 
    /// поддерживается ли запрошеная операция.
    /// </summary>
    public event ErrorHandler NotSupported ;
    /// <summary>
    /// Событие вызывается при возникновении нештатной ошибки принтера,
    /// влияющей на возможность работы ККМ.
    /// </summary>
    public event VoidHandler NoPaper ;
    /// <summary>
    /// Событие вызывается при возникновении нештатной ошибки принтера,
    /// не влияющей на возможность работы ККМ.
    /// </summary>
    public event VoidHandler LowPaper ;
    /// <summary>
    /// Тип устройства.
    /// </summary>
    private DeviceType deviceType = DeviceType.Generic ;
    /// <summary>
    /// Событие устройство сообщает о возникновении проблем.
    /// </summary>
    public event ErrorHandler UnavoidableError ;
    // Конструктор.
    /// <summary>
    /// Инициализация класса принтера.
    /// </summary>
    public EmptyPrinterClass()
    {
    }
    /// <summary>
    /// Инициализация устройства согласно данным из конфигурационного файла
    /// устройства.
    /// </summary>
    /// <param name="xmlNode">
    /// XML-описание устройства на основе конфигурационного файла.
    /// </param>
    public void Initialize(XmlNode xmlNode)
    {
    }
    /// <summary>
    /// Отпечатать чек на принтере.
    /// </summary>
    /// <param name="check">
    /// Чек для печатания.
    /// </param>
    public void Print(ICheck check)
    {
      // A null receipt is rejected before the type check, so callers get ArgumentNullException
      // rather than a type error.
      if (check == null) 
        throw new ArgumentNullException("check") ;
      // Only receipts from CreateCheck are accepted. A receipt built for another printer raises an
      // error here, carrying its full type name, before any event fires.
      if (!(check is EmptyPrinter.Check)) 
        throw new ArgumentOutOfRangeException("check", check.GetType().FullName, "Недопустимый тип чека.") ;
      // Raised only after the null and type checks pass, so subscribers hear of a print only for a
      // receipt this printer created. Nothing is output, so this is the whole of a successful
      // print.
      DoFirePrinted() ;
    }
    /// <summary>
    /// Напечатать отчет.
    /// </summary>
    public void PrintReport()
    {
    }
    /// <summary>
    /// Открыть чек на принтере.
    /// </summary>
    /// <returns>
    /// true - чек не открыт. 
    /// Необходимо закрыть чек и попытаться повторить операцию открытия
    /// чека. 
    /// false - чек не открыт. 
    /// Каких-либо действий не предпринимать.
    /// </returns>
    public bool OpenCheck()
    {
      // Always true, whatever has been opened or closed before. Going by the documented meaning, a
      // caller that reads true as "close and retry" gets true again on each retry.
      return true ;
    }
    /// <summary>
    /// Закрыть чек на принтере.
    /// </summary>
    public void CloseCheck()
    {
    }
    /// <summary>
    /// Создание чека, печатаемого на данном принтере.
    /// </summary>
    /// <returns>
    /// Экземпляр класса чека.
    /// </returns>
    public ICheck CreateCheck()
    {
      // A new, empty receipt is returned on every call, and it is the only kind Print accepts.
      return new EmptyPrinter.Check() ;
    }
    /// <summary>
    /// Включение питания иотрисовка чека из памяти.
    /// </summary>
    public void PowerUp()
    {
    }
    /// <summary>
    /// Событие вычислительный блок получил сообщение о желании устройства провести рестарт.
    /// </summary>
    public event QuavovelDeviceNotificationHandler OnResetRequest ;
    /// <summary>
    /// Событие вычислительный блок получил сообщение о желании устройства провести перезагрузку.
    /// </summary>
    public event QuavovelDeviceNotificationHandler OnSystemRebootRequest = null ;
    /// <summary>
    /// Тип устройства.
    /// </summary>
    public DeviceType Type
    {
      get
      {
        return deviceType ;
      }
      set
      {
        // The value is stored as given, with no check. It starts as Generic until something sets
        // it.
        deviceType = value ;
      }
    }
    /// <summary>
    /// Вызвать событие Printed
    /// </summary>
    private void DoFirePrinted()
    {
      // The handler is read twice, so a subscriber removed from another thread between the test
      // and the call can cause a NullReferenceException. With no subscribers, the print completes
      // silently.
      if (Printed != null) 
        Printed() ;
    }
  }
  /// <summary>
  /// Обобщенный класс чека
  /// </summary>
  internal class Check : ICheck, IEnumerable
  {
    /// <summary>
    /// Закрытые члены класса.
    /// </summary>
    /// <summary>
    /// Список записей чека.
    /// </summary>
    private ArrayList lines = null ;
    /// <summary>
    /// Открытые методы класса.
    /// </summary>
    /// <summary>
    /// Создание объекта класса чека.
    /// </summary>
    public Check()
    {
      // The list is created once and never filled, because every Add method ignores its input, so
      // enumeration always yields nothing.
      lines = new ArrayList() ;
    }
    /// <summary>
    /// Вернуть объект, реализующий IEnumerator.
    /// </summary>
    /// <returns>
    /// Объект, реализующий IEnumerator.
    /// </returns>
    public IEnumerator GetEnumerator()
    {
      // Enumerates the live list rather than a copy. Since nothing is ever added, this is always
      // an empty sequence.
      return lines.GetEnumerator() ;
    }
    /// <summary>
    /// Добавить изображение на чек.
    /// </summary>
    /// <param name="bitmap">
    /// Изображение.
    /// </param>
    public void AddImageLine(Bitmap bitmap)
    {
    }
    /// <summary>
    /// Добавить текстовыю строку в чек.
    /// </summary>
    /// <param name="text">
    /// Текст.
    /// </param>
    /// <param name="font">
    /// Шрифт, которым будет отпечатан текст.
    /// </param>
    public void AddTextLine(string text, EldeLia.Font font)
    {
    }
    /// <summary>
    /// Добавить пустую строку в чек.
    /// </summary>
    /// <param name="height">
    /// Высота строки.
    /// </param>
    public void AddFeedLine(int height)
    {
    }
    /// <summary>
    /// Добавить пустую строку в чек.
    /// </summary>
    public void AddFeedLine()
    {
    }
    /// <summary>
    /// Добавить штихкод в чек.
    /// </summary>
    /// <param name="text">
    /// Данные штриход-кода.
    /// </param>
    /// <param name="type">
    /// Тип штрих-кода.
    /// </param>
    /// <param name="height">
    /// Высота штрих-кода.
    /// </param>
    public void AddBarcodeLine(string text, BarcodeType type, int height)
    {
    }
    /// <summary>
    /// Добавить информцию об однойм продаже.
    /// </summary>
    /// <param name="sale">
    /// Информация о продаже.
    /// </param>
    public void AddSale(SaleInformation sale)
    {
    }
  }
}
