/*
 * Settings of one timer: name, enabled flag, timeout and event name, held as plain get/set
 * properties. A new instance starts with empty strings, disabled and with a zero timeout.
 */
namespace Pinicola.Parsing.DataModel
{
	internal class TimerParams
	{
		private string name = string.Empty;
		private bool   isEnabled = false;
		private int    timeout = 0;
		private string eventName = string.Empty;

		public TimerParams()
		{
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public int Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}

		public string EventName
		{
			get { return eventName; }
			set { eventName = value; }
		}
	}
}
