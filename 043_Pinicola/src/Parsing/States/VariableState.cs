/*
 * Parser state for a variable node: the name, initial value and type attributes are stored in the
 * shared parse data, and at the closing tag a variable is created from them before the end event
 * is cast to the event sink.
 */
using System;
using System.Reflection;

using log4net;

using Pinicola.Parsing.DataModel;

namespace Pinicola.Parsing.States
{
	internal class VariableState : State, IStateMachine
	{
		/// <summary>
		/// Класс для работы с информацией 
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public VariableState(IEventSink eventSink, StateMachineData data) : base(eventSink, data) {}

		public static readonly MachineEvent endTagVariableEvent = new MachineEvent("endTagVariable");

		#region Overriding parent members
		public override void EndVariable()
		{
			log.Debug("Создание переменной.");
			// The variable is built only from the three fields set by the attribute handlers
			// below, so they must all arrive before the closing tag.
			CreateVariable();
			
			eventSink.CastEvent(endTagVariableEvent);
		}

		public override void AttributeName(string val)
		{
			log.Debug("Присвоение параметра Variable.Name");
			data.Variable.Name = val;
		}

		public override void AttributeInitialValue(string val)
		{
			log.Debug("Присвоение параметра Variable.InitialValue");
			data.Variable.InitialValue = val;
		}

		public override void AttributeType(string val)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Присвоение параметра Variable.Type");
			}
			data.Variable.Type = val;
		}
		#endregion
	}
}
