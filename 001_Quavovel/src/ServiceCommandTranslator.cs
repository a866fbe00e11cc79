/*
 * Translates integer codes from the service window into calls on the main state machine:
 * PrintReport, SensorDoorOpen and SensorTilt are forwarded, and any other code, including values
 * outside ServiceCommand, is ignored.
 */
using Quavovel.Automata.QuavovelAutomaton;

namespace Quavovel
{
	/// <summary>
	/// Осуществляет трансляцию команд служебного окна в команды автомата.
	/// </summary>
	internal class ServiceCommandTranslator : IServiceCommandAcceptor
	{
		public ServiceCommandTranslator(IQuavovelStateMachine quavovelStateMachine)
		{
			this.quavovelStateMachine = quavovelStateMachine;
		}

		#region IServiceCommandAcceptor Members

		public void OnCommand(int command)
		{
			switch ((ServiceCommand)command)
			{
				case ServiceCommand.PrintReport:
					quavovelStateMachine.PrintReport();
					break;
				case ServiceCommand.SensorDoorOpen:
					quavovelStateMachine.SensorDoorOpen();
					break;
				case ServiceCommand.SensorTilt:
					quavovelStateMachine.SensorTilt();
					break;
			}
		}

		#endregion

		private IQuavovelStateMachine quavovelStateMachine;
	}
}
