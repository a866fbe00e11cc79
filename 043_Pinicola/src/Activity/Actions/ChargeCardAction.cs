/*
 * Takes a charge amount as text and, when run, replaces variable tokens in it and passes the
 * result to the card-charge call as a whole number. Text that cannot be read as a number is
 * reported as an ExecutionException.
 */
namespace Pinicola.Activity.Actions
{
  using System;
  using System.Reflection;
  using log4net;

  internal class ChargeCardAction: Action
  {
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private string val;

    public ChargeCardAction(string val)
    {
      this.val = val;
    }

    public override void DoAction()
    {
      if (log.IsDebugEnabled)
        log.Debug("Выполнение действия ChargeCardAction.");

      string v = Manager.Instance.VariableManager.ReplaceTokens(val);

      try
      {
        // ToDecimal followed by the int cast drops any fraction, so a resolved value of 12.9
        // charges 12. Non-numeric text raises FormatException, and a value outside int range
        // raises OverflowException.
        Manager.Instance.PinicolaInterface.ChargeCard((int)Convert.ToDecimal(v));
      }
      catch(FormatException)
      {
        throw new ExecutionException("Ошибка преобразования значения параметра действия ChargeCard.");
      }
      catch(OverflowException)
      {
        throw new ExecutionException("Ошибка преобразования значения параметра действия ChargeCard.");
      }
    }
  }
}
