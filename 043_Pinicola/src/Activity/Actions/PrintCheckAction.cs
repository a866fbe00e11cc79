/*
 * Holds a check type and a parameter string and, when run, resolves variable tokens in both and
 * hands them to the print-check call. Format and overflow exceptions from that call are rethrown
 * as ExecutionException, with the original exception kept as the inner exception.
 */
namespace Pinicola.Activity.Actions
{
	using System;
  using System.Reflection;
	using log4net;

	internal class PrintCheckAction : Action
	{
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private string type;
    private string parameters;

		public PrintCheckAction(string type, string parameters)
		{
      // Only the exact empty string is refused; a null type passes this check and is stored as it
      // is.
      if (type == string.Empty)
        throw new System.ArgumentException("Данный параметр не может быть пустым.", "type");
			
      this.type = type;
      this.parameters = parameters;
    }

    public override void DoAction()
    {
      if (log.IsDebugEnabled)
        log.Debug("Выполняется действие PrintCheckAction.");
      
      string var = Manager.Instance.VariableManager.ReplaceTokens(type);
      string val = Manager.Instance.VariableManager.ReplaceTokens(parameters);
      
      try
      {
        Manager.Instance.PinicolaInterface.PrintCheck(var, val);
      }
      catch(FormatException e)
      {
        throw new ExecutionException("Ошибка печати чека.", e); 
      }
      catch(OverflowException e)
      {
        throw new ExecutionException("Ошибка печати чека.", e);
      }
    }
  }
}
