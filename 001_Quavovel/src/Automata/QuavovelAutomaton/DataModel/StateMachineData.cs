/*
 * Holds the state shared by the main automaton: a link to the bill-acceptor state machine, the
 * device adapter, the error register, a printer flag, a reboot request and a payment sum. The
 * printer flag is taken from the adapter once, when the object is built. After that, only its
 * setter changes it. The reboot flag starts false and the unsigned payment sum starts at zero.
 */
using QuavovelDeviceInterface;
using PriveRix;
using NordeZa;
using GaldaVia;
using Quavovel.Automata.BillAcceptorAutomaton;
using log4net;

namespace Quavovel.Automata.QuavovelAutomaton.DataModel
{
	internal class StateMachineData
	{
		private IBillAcceptorStateMachine billAcceptorStateMachine;

		private Adapter adapter;

		private ErrorRegister errorRegister;

		private bool isPrinterAvailable;

		private bool rebootRequested = false;

		private uint paymentSum;

		public StateMachineData(IBillAcceptorStateMachine billAcceptorStateMachine, Adapter adapter, ErrorRegister errorRegister)
		{
			this.billAcceptorStateMachine = billAcceptorStateMachine;

			this.adapter = adapter;

			this.errorRegister = errorRegister;

			// Printer availability is sampled once here, from whether the adapter exposes a
			// printer. A printer that appears or disappears later is not noticed unless someone
			// assigns IsPrinterAvailable. A null adapter throws at this line.
			isPrinterAvailable = (adapter.Printer != null);
		}

		public IBillAcceptorStateMachine BillAcceptorStateMachine
		{
			get
			{
				return this.billAcceptorStateMachine;
			}
		}

		public Adapter Adapter
		{
			get
			{
				return adapter;
			}
		}

		public ErrorRegister ErrorRegister
		{
			get
			{
				return this.errorRegister;
			}
		}

		public bool IsPrinterAvailable
		{
			get
			{
				return isPrinterAvailable;
			}
			set
			{
				isPrinterAvailable = value;
			}
		}

		public bool RebootRequested
		{
			get
			{
				return rebootRequested;
			}
			set
			{
				rebootRequested = value;
			}
		}

		public uint PaymentSum
		{
			get
			{
				return paymentSum;
			}
			set
			{
				paymentSum = value;
			}
		}
	}
}
