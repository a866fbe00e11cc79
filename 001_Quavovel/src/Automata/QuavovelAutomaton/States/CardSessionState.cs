/*
 * Runs the card step of a service session. Card commands from the front end are passed to
 * data.Adapter.CardAcceptor, and card reader notifications are sent on to data.Adapter.FrontEnd,
 * some of them after a MachineEvent is raised on eventSink. The card handlers inherited from
 * SessionState are overridden here, so accepting or charging a card in this state raises no
 * cardAccepting or cardCharging event. After a successful charge, this state asks the reader for
 * the balance straight away.
 */
using System.Reflection;
using log4net;

using Quavovel.Automata.QuavovelAutomaton.DataModel;
using QuavovelDeviceInterface;
using IxteFen;
using PriveRix;
using EldeLia;

namespace Quavovel.Automata.QuavovelAutomaton.States
{
	/// <summary>
	/// Состояние сеанса обслуживания с картой.
	/// </summary>
	internal class CardSessionState : SessionState
	{
		public CardSessionState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data ) {}

		// Обработка событий.
		public override void EjectCard()
		{
			data.Adapter.CardAcceptor.EjectCard();
		}

		/// <summary>
		/// The reset flag is set in ErrorRegister before resetDeviceRequestEvent is raised, so the
		/// flag is already set when the event is cast.
		/// </summary>
		public override void ResetRequest( IDevice[] devices )
		{
			data.ErrorRegister.IsResetRequested = true;

			eventSink.CastEvent( resetDeviceRequestEvent );
		}

		/// <summary>
		/// Only the flag in data is set; no event is raised and no device is called.
		/// </summary>
		public override void RebootRequest()
		{
			data.RebootRequested = true;
        }

		/// <summary>
		/// cardAccepted is raised before the front end learns of the card and operation ids.
		/// </summary>
		public override void CardAccepted( string cardId, string operationId )
		{
			eventSink.CastEvent( cardAcceptedEvent );

			data.Adapter.FrontEnd.CardAccepted( cardId, operationId );
		}

		/// <summary>
		/// The warning is written without an IsWarnEnabled check, and no event is raised before the
		/// message is passed to the front end.
		/// </summary>
		public override void CardAcceptorError( string message )
		{
			log.Warn("Ошибка работы с картой: " + message + ".");
			data.Adapter.FrontEnd.CardAcceptorError( message );

		}

		/// <summary>
		/// The event is raised and the front end is notified first. Then GetBalance asks the reader
		/// for the balance after the charge.
		/// </summary>
		public override void CardCharged( string cardId, string operationId )
		{
			eventSink.CastEvent( cardChargedEvent );

			data.Adapter.FrontEnd.CardCharged( cardId, operationId );
            GetBalance(); 
		}

		public override void CardAuthorizationRequest()
		{
            log.Info("Запрос ввода ПИН кода: ");
			data.Adapter.FrontEnd.CardAuthorizationRequest();
		}
		
		public override void CardEnabled( string cardId )
		{
            log.Info("Карта в устройстве");
			data.Adapter.FrontEnd.CardEnabled( cardId );
		}

		public override void CardAcceptorReady()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "CardAcceptor готов к работе" );
			}

			eventSink.CastEvent( cardAcceptorReadyEvent );

			data.Adapter.FrontEnd.CardAcceptorReady();
		}

		/// <summary>
		/// The amount goes straight to the reader; unlike SessionState.AcceptCard,
		/// cardAcceptingEvent is not raised.
		/// </summary>
		public override void AcceptCard( int amount )
		{
			data.Adapter.CardAcceptor.AcceptCard( amount );
		}

		/// <summary>
		/// Unlike SessionState.ChargeCard, cardChargingEvent is not raised before the reader is
		/// charged.
		/// </summary>
		public override void ChargeCard( int amount )
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Пополнение карты " + amount.ToString() + "." );
			}

			data.Adapter.CardAcceptor.ChargeCard( amount );
		}

        public override void PrintReport()
        {
            DoPrintReport();
        }

		/// <summary>
		/// Запрос баланса карты.
		/// </summary>
		public override void GetBalance()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Запрос баланса." );
			}

			data.Adapter.CardAcceptor.GetBalance();
		}

		public override void CardValueResponse( string cardId, int result )
		{
			data.Adapter.FrontEnd.CardValueResponse( cardId, result );
		}

		/// <summary>
		/// The logger is named after the declaring type found by reflection, so this line works the
		/// same in any class.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );	
		
		/// <summary>
		/// Shared MachineEvent instances, each built from a fixed name string; the handlers above
		/// raise them on eventSink.
		/// </summary>
		public static readonly MachineEvent cardAcceptedEvent = new MachineEvent("cardAccepted");
		public static readonly MachineEvent cardAcceptorErrorEvent = new MachineEvent("cardAcceptorError");
		public static readonly MachineEvent cardChargedEvent = new MachineEvent("cardCharged");
		public static readonly MachineEvent cardAuthorizationRequestEvent = new MachineEvent("cardAuthorizationRequest");
		public static readonly MachineEvent cardAcceptorReadyEvent = new MachineEvent( "cardAcceptorReadyEvent" );
	}
}
