/*
 * Holds the state shared by the bill-acceptor automaton: a link to the other state machine, the
 * device adapter, a table of forbidden nominals and the current nominal. The table starts empty
 * and can be swapped whole through its setter. Nothing here checks the nominal's value.
 */
using System.Collections;
using QuavovelDeviceInterface;
using AlriNix;
using Quavovel.Automata.QuavovelAutomaton;
using log4net;

namespace Quavovel.Automata.BillAcceptorAutomaton.DataModel
{
	internal class StateMachineData
	{
		private Hashtable forbiddenNominals;

		private IQuavovelStateMachine quavovelStateMachine;

		private Adapter adapter;

		private int nominal;

		public StateMachineData(IQuavovelStateMachine quavovelStateMachine, Adapter adapter)
		{
			this.quavovelStateMachine = quavovelStateMachine;
			this.adapter = adapter;
			// Created here so ForbiddenNominals is non-null from the start, unless a caller later
			// assigns null through the setter.
			forbiddenNominals = new Hashtable();
		}

		public IQuavovelStateMachine QuavovelStateMachine
		{
			get
			{
				return quavovelStateMachine;
			}
		}

		public Adapter Adapter
		{
			get
			{
				return this.adapter;
			}
		}

		public Hashtable ForbiddenNominals
		{
			get
			{
				return forbiddenNominals;
			}
			set
			{
				forbiddenNominals = value;
			}
		}

		public int Nominal
		{
			get
			{
				return this.nominal;
			}
			set
			{
				this.nominal = value;
			}
		}
	}
}
