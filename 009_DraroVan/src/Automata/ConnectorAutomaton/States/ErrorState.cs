/*
 * Connector error state; it defines nothing beyond State's constructor.
 */
using log4net;

namespace DraroVan.Automata.ConnectorAutomaton.States
{
	internal class ErrorState: State
	{
		public ErrorState( IEventSink eventSink,
						   DataModel.StateMachineData data )
			: base( eventSink, data )
		{
		}
	}
}
