using System.IO.Ports;

namespace SerialPorts
{
	/// <summary>
	/// Line speeds of a serial port, in bits per second.
	/// </summary>
	public enum LineSpeed
	{
		Baud_110 = 110,
		Baud_300 = 300,
		Baud_600 = 600,
		Baud_1200 = 1200,
		Baud_2400 = 2400,
		Baud_4800 = 4800,
		Baud_9600 = 9600,
		Baud_14400 = 14400,
		Baud_19200 = 19200,
		Baud_38400 = 38400,
		Baud_57600 = 57600,
		Baud_115200 = 115200
	}

	/// <summary>
	/// Data bits of a character.
	/// </summary>
	public enum ByteSize
	{
		Five = 5,
		Six = 6,
		Seven = 7,
		Eight = 8
	}

	/// <summary>
	/// Flow control of a serial line: none, XON/XOFF characters or the CTS/RTS lines.
	/// </summary>
	public enum Handshake
	{
		None,
		XonXoff,
		CtsRts
	}

	/// <summary>
	/// Settings of a serial port. Parity and stop bits are those of System.IO.Ports; SetFlowControl
	/// works out the port's flow control from FlowCtrl once the other fields are set.
	/// </summary>
	public class SerialCnfg
	{
		public LineSpeed BaudRate = LineSpeed.Baud_9600;
		public ByteSize DataBits = ByteSize.Eight;
		public StopBits StopBits = StopBits.One;
		public Parity Parity = Parity.None;
		public Handshake FlowCtrl = Handshake.None;
		public bool ReceiveMode;
		public bool NullDiscard;
		public bool ErrReplace;

		private System.IO.Ports.Handshake portHandshake = System.IO.Ports.Handshake.None;

		/// <summary>
		/// The flow control as System.IO.Ports names it, as of the last SetFlowControl.
		/// </summary>
		public System.IO.Ports.Handshake PortHandshake
		{
			get { return portHandshake; }
		}

		public void SetFlowControl()
		{
			switch (FlowCtrl)
			{
				case Handshake.CtsRts:
					portHandshake = System.IO.Ports.Handshake.RequestToSend;
					break;
				case Handshake.XonXoff:
					portHandshake = System.IO.Ports.Handshake.XOnXOff;
					break;
				default:
					portHandshake = System.IO.Ports.Handshake.None;
					break;
			}
		}
	}
}
