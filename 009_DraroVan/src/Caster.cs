/*
 * Forwards every notification, unchanged, to the BillAcceptor supplied at construction, with one
 * method per event. The events are lifecycle notices, an accepted bill's nominal, and a family of
 * error calls that each carry a description text. The automata's state machine data objects hold a
 * Caster, which gives them a route to the host.
 */
namespace DraroVan
{
	class Caster
	{
		#region Constructors
		/// <summary>
		/// There is no null check here, so a null billAcceptor only surfaces as a
		/// NullReferenceException when the first event is forwarded.
		/// </summary>
		public Caster(BillAcceptor billAcceptor)
		{
			this.billAcceptor = billAcceptor;
		}
		#endregion

		#region Methods
		public void OnEnabled()
		{
			billAcceptor.OnEnabled();
		}

		public void OnDisabled()
		{
			billAcceptor.OnDisabled();
		}

		public void OnStackDone()
		{
			billAcceptor.OnStackDone();
		}

		public void OnReturnDone()
		{
			billAcceptor.OnReturnDone();
		}

		/// <summary>
		/// The nominal is passed through as is, with no validation or conversion.
		/// </summary>
		public void OnBillAccepted(int nominal)
		{
			billAcceptor.OnBillAccepted(nominal);
		}

		public void OnInitializationError(string description)
		{
			billAcceptor.OnInitializationError(description);
		}

		public void OnDeviceUnavailableError(string description)
		{
			billAcceptor.OnDeviceUnavailableError(description);
		}

		public void OnBillJamError(string description)
		{
			billAcceptor.OnBillJamError(description);
		}

		public void OnStackerOpenError(string description)
		{
			billAcceptor.OnStackerOpenError(description);
		}

		public void OnStackerFullError(string description)
		{
			billAcceptor.OnStackerFullError(description);
		}

		public void OnHardwareError(string description)
		{
			billAcceptor.OnHardwareError(description);
		}

		public void OnOverflowError(string description)
		{
			billAcceptor.OnOverflowError(description);
		}

		public void OnFailureError(string description)
		{
			billAcceptor.OnFailureError(description);
		}
		#endregion

		#region Variables
		private BillAcceptor billAcceptor;
		#endregion
	}
}
