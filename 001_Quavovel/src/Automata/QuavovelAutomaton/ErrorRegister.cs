/*
 * Collects five error and request flags into one register that the automaton can test as a whole.
 * Every flag starts false. IsEmpty reports whether none is set. Three flags have setters only, so
 * outside code sees them solely through IsEmpty.
 */
using log4net;

namespace Quavovel.Automata.QuavovelAutomaton
{
	internal class ErrorRegister
	{
		private bool isBillAcceptorError;
		private bool isPaymentServerBufferFull;
		private bool isPauseRequested;
		private bool isResetRequested;
		private bool isPrinterError;

		public ErrorRegister()
		{
			isBillAcceptorError = false;
			isPaymentServerBufferFull = false;
			isPauseRequested = false;
			isResetRequested = false;
			isPrinterError = false;
		}

		public bool IsEmpty
		{
			get
			{
				// True only when all five flags are false; setting any single one, for example
				// IsPauseRequested = true, makes the register non-empty until that flag is cleared
				// again.
				return !isBillAcceptorError && !isPaymentServerBufferFull && !isPauseRequested && !isResetRequested && !isPrinterError;
			}
		}

		public bool IsBillAcceptorError
		{
			set
			{
				isBillAcceptorError = value;
			}
		}

		public bool IsPaymentServerBufferFull
		{
			set
			{
				isPaymentServerBufferFull = value;
			}
		}

		public bool IsPauseRequested
		{
			set
			{
				isPauseRequested = value;
			}
		}

		public bool IsResetRequested
		{
			get
			{
				return this.isResetRequested;
			}
			set
			{
				this.isResetRequested = value;
			}
		}

		public bool IsPrinterError
		{
			get
			{
				return this.isPrinterError;
			}
			set
			{
				this.isPrinterError = value;
			}
		}
	}
}
