using System.Reflection;

using log4net;

namespace Pinicola.Parsing.States
{
	/// <summary>
	/// Состояние, соответствующее обработке узла handlers.eventhandler.compare.
	/// </summary>
	internal class CompareState : State
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public CompareState(IEventSink eventSink, DataModel.StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagCompareEvent = new MachineEvent("endTagCompare");

		#region Overriding parent members
		/// <summary>
		/// Действия по окончанию обработки узла interface.handlers.eventhandler.compare.
		/// </summary>
		public override void EndCompare()
		{
			// Template, Value and Variable may come in any order. They are combined into one
			// action only here, before the end event is cast.
			CreateCompareAction();

			eventSink.CastEvent(endTagCompareEvent);
		}

		/// <summary>
		/// Событие обработки ссылки на шаблон.
		/// </summary>
		/// <param name="val">Ссылка на шаблон.</param>
		public override void AttributeTemplate(string val)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Присвоение параметра Template");
			}
			// Each attribute call overwrites the stored value, so a repeated attribute keeps the
			// last one.
			data.Compare.Template = val;
		}

		/// <summary>
		/// Событие обработки значения, с которым сравнивается переменная.
		/// </summary>
		/// <param name="val">Значение, с которым сравнивается переменная.</param>
		public override void AttributeValue(string val)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Присвоение параметра Value");
			}
			data.Compare.Value = val;
		}

		/// <summary>
		/// Событие обработки имени сравниваемой переменной.
		/// </summary>
		/// <param name="val">Имя сравниваемой переменной.</param>
		public override void AttributeVariable(string val)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Присвоение параметра Variable");
			}
			data.Compare.Variable = val;
		}
		#endregion
	}
}
