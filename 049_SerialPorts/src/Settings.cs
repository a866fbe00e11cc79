/*
 * Takes a caller-supplied SerialCnfg and, on construction, overwrites its settings with fixed
 * values: 115200 baud, eight data bits, one stop bit, no parity, CTS/RTS handshake.
 */
using System.IO.Ports;

namespace SerialPorts
{
	public class Settings
	{
		private const int MAX_PORTS = 32;
		private SerialCnfg config;
		private string fileName;

		#region *** External API ***
		public Settings(string fileName, SerialCnfg cfg){
			this.config = cfg;
			this.fileName = fileName;
			UpdateConfig();
		}

		private void UpdateConfig()
		{
			config.BaudRate = LineSpeed.Baud_115200;
			config.DataBits = ByteSize.Eight;
			config.StopBits = StopBits.One;
			config.Parity = Parity.None;
			config.FlowCtrl = Handshake.CtsRts;
			config.ReceiveMode = true;
			config.NullDiscard = true;
			config.ErrReplace = true;
			// Runs last, after FlowCtrl and the other fields have been assigned.
			config.SetFlowControl();
		}
		#endregion
	}
}
