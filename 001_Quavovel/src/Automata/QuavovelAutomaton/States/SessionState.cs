/*
 * Handles an active service session. It reacts to bill acceptor, printer and card reader
 * notifications and to front-end commands by updating StateMachineData, raising MachineEvents on
 * eventSink and calling the adapter's devices and front end. Device faults set flags in
 * data.ErrorRegister. Printer faults also clear data.IsPrinterAvailable; after that,
 * BillRecognized skips opening a check and PrintCheck does nothing. CreateRequest turns a typed
 * parameter string into an IRequest through a converter from DomainEnvironment. It then sends the
 * request either synchronously, returning the converted reply to the front end, or through the
 * payment server buffer. Configuration problems are shown to the front end through SettingsError
 * followed by Pause.
 */
using System;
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
	/// Состояние сеанса обслуживания.
	/// </summary>
	internal class SessionState : State
	{
		public SessionState( IEventSink eventSink, StateMachineData data ) : base( eventSink, data ) {}

		// Обработка событий.

		public override void EndSession() 
		{
			// endSession is raised before FinalizeSession runs.
			eventSink.CastEvent( endSessionEvent );
			FinalizeSession();
		}

		/// <summary>
		/// If the printer is marked unavailable, true is returned without touching it. Otherwise a
		/// check must open first; if OpenCheck fails, the printer error flag is set,
		/// printerErrorEvent is raised and false is returned.
		/// </summary>
		public override bool BillRecognized( int nominal )
		{
			if( !data.IsPrinterAvailable )
			{
				return true;
			}

			if( data.Adapter.Printer.OpenCheck() == false )
			{
				data.ErrorRegister.IsPrinterError = true;

				eventSink.CastEvent( printerErrorEvent );

				return false;
			}

			return true;
		}

		public override void BillAccepted( int nominal )
		{
			// The Collector takes every nominal. Only non-negative ones are added to PaymentSum,
			// because Convert.ToUInt32 throws OverflowException for a negative int. For example,
			// 100 adds 100, while -1 reaches only the Collector.
			DomainEnvironment.Instance.Collector.Take( nominal );
			if ( nominal >= 0 )
                data.PaymentSum += Convert.ToUInt32( nominal );

			data.Adapter.FrontEnd.BillAccepted( nominal );
			ReportCashBoxFullness();
		}

		public override void BillAcceptanceStarted()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Начат прием купюр." );
			}

			data.Adapter.FrontEnd.BillAcceptanceStarted();
		}

		public override void CheckPrinted()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Чек напечатан." );
			}

			data.Adapter.FrontEnd.CheckPrinted();
		}

		/// <summary>
		/// Enabling goes through the bill acceptor state machine, which receives the forbidden
		/// nominals string, while disabling calls the device directly.
		/// </summary>
		public override void EnableBillAcceptor( string forbiddenNominals )
		{
			data.BillAcceptorStateMachine.Enable( forbiddenNominals );
		}

		public override void DisableBillAcceptor()
		{
			data.Adapter.BillAcceptor.Disable();
		}

		public override void PrinterError( string description )
		{
			if ( log.IsDebugEnabled )
            {
                log.Debug( "Ошибка принтера: " + description + "." );
            }

            // Once this is false, BillRecognized accepts bills without opening a check and
            // PrintCheck prints nothing.
            data.IsPrinterAvailable = false;

			data.Adapter.FrontEnd.PrinterError();
			ReportPrinterError();
		}

		public override void NoPaper()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "В принтере кончилась бумага." );
			}

			data.IsPrinterAvailable = false;

			data.Adapter.FrontEnd.PrinterError();
			ReportNoPaper();
		}

		public override void LowPaper()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "В принтере осталось мало бумаги." );
			}

			// Low paper is only reported; IsPrinterAvailable stays true, so printing goes on.
			ReportLowPaper();
		}

		public override void BillAcceptorError()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Ошибка купюроприемника." );
			}

			// The event is raised before the error flag is set.
			eventSink.CastEvent( billAcceptorErrorEvent );

			data.ErrorRegister.IsBillAcceptorError = true;

			data.Adapter.FrontEnd.BillAcceptorError();
		}

		public override void CallSimpleDevice( string deviceName, string message )
		{
			DoCallSimpleDevice( deviceName, message );
		}

		public override void RebootRequest()
		{
			data.RebootRequested = true;
		}

		/// <summary>
		/// The type string selects the converter, and the converted request's Synchronous property
		/// selects the path. A missing converter or a failed parameter conversion is logged and
		/// shown to the front end, followed by Pause. A DomainLogicException from the asynchronous
		/// path is not caught here and leaves this method.
		/// </summary>
		public override void CreateRequest( string type, string parameters )
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Строка параметров: " + parameters );
			}

			IRequestConvertor requestConvertor = DomainEnvironment.Instance.GetRequestConvertor( type );
			
			if( requestConvertor != null )
			{
				try
				{
					IRequest request = requestConvertor.Convert( parameters );
					
					if( request.Synchronous )
					{
						ProcessSynchronousRequest( request, requestConvertor );
					}
					else
					{
						ProcessAsynchronousRequest( request, requestConvertor );
					}
				}
				catch( ConversionException ce )
				{
					string description = "Ошибка преобразования запроса " + type + " с параметрами " + parameters + " конвертором " + requestConvertor.GetType().Name + ".";
					if ( log.IsWarnEnabled )
					{
						log.Warn( description, ce );
					}

					data.Adapter.FrontEnd.SettingsError( description );
					data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );
				}
			}
			else
			{
				string description = "Не найден преобразователь для запроса типа " + type + ".";
				if ( log.IsWarnEnabled )
				{
					log.Warn( description );
				}

				data.Adapter.FrontEnd.SettingsError( description );
				data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );

			}
		}

		/// <summary>
		/// If the printer is unavailable, the call is dropped and the front end is not told.
		/// Otherwise CheckManager fills a new check created by the printer, and that check is
		/// printed.
		/// </summary>
		public override void PrintCheck( string type, string parameters )
		{
			if( data.IsPrinterAvailable ) 
			{
				try
				{
					ICheck check = DomainEnvironment.Instance.CheckManager.GetCheck( data.Adapter.Printer.CreateCheck(), type, parameters );
					data.Adapter.Printer.Print( check );
				}
				catch( CheckNotFoundException cnfe )
				{
					string description = "Не найден чек типа " + type + ".";
					if ( log.IsWarnEnabled )
					{
						log.Warn( description, cnfe );
					}

					data.Adapter.FrontEnd.SettingsError( description );
					data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );
				}
			}
		}
		
		public override void Collect()
		{
			// collect is raised first; then the front end is notified, the collection check is
			// printed and cash box fullness is reported, in that order.
			eventSink.CastEvent( collectEvent );

			data.Adapter.FrontEnd.BillAcceptorError();

			PrintCollectionCheck();

			ReportCashBoxFullness();
		}

		public override void InterfaceConnected()
		{
			eventSink.CastEvent( interfaceConnectedEvent );
		}

		public override void BillReturned()
		{
			data.Adapter.FrontEnd.BillReturned();
		}

		public override void PauseRequest()
		{
			data.ErrorRegister.IsPauseRequested = true;

			eventSink.CastEvent( pauseRequestEvent );
		}

		public override void CardAcceptorError( string message )
		{		
			data.Adapter.FrontEnd.CardAcceptorError( message );
		}

		public override void GetCard()
		{
			eventSink.CastEvent( getCardEvent );
			data.Adapter.CardAcceptor.GetCard();
		}

		public override void CardValueResponse( string cardId, int result )
		{
			data.Adapter.FrontEnd.CardValueResponse( cardId, result );
		}

		public override void EjectCard()
		{
			data.Adapter.CardAcceptor.EjectCard();
		}

		public override void AcceptCard( int amount )
		{
			// cardAccepting is raised before the reader is asked to accept the amount.
			eventSink.CastEvent( cardAcceptingEvent );
			data.Adapter.CardAcceptor.AcceptCard( amount );
		}

		public override void ChargeCard( int amount )
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Пополнение карты: " + amount.ToString() + "." );
			}

			// cardCharging is raised before the reader is charged.
			eventSink.CastEvent( cardChargingEvent );
			data.Adapter.CardAcceptor.ChargeCard( amount );
		}

		public override void CardAcceptorReady()
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "CardAcceptor готов к работе" );
			}

			data.Adapter.FrontEnd.CardAcceptorReady();
		}

		public override void ResetRequest( IDevice[] devices )
		{
			data.ErrorRegister.IsResetRequested = true;

			eventSink.CastEvent( resetDeviceRequestEvent );
        }
		
		/// <summary>
		/// The reply is turned back into a string by the same converter and passed to
		/// RequestCompleted under the converter's Name. A conversion or unsupported-request error
		/// leads to SettingsError and Pause. A transport failure only reports RequestError and does
		/// not pause.
		/// </summary>
		private void ProcessSynchronousRequest( IRequest request, IRequestConvertor requestConvertor )
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Выполнение синхронного запроса." );
			}

			try
			{
				IReply reply = data.Adapter.PaymentServer.CastRequest( request );

                string replyData = requestConvertor.Convert( reply );
				
				data.Adapter.FrontEnd.RequestCompleted( requestConvertor.Name, replyData );
			}
			catch( ConversionException ce )
			{
				string description = "Ошибка преобразования ответа.";
				if ( log.IsWarnEnabled )
				{
					log.Warn( description, ce );
				}

				data.Adapter.FrontEnd.SettingsError( description );
				data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );
			}
			catch( UnsupportedRequestException ure )
			{
				string description = "Ошибка составления синхронного запроса.";
				if ( log.IsWarnEnabled )
				{
					log.Warn( description, ure );
				}

				data.Adapter.FrontEnd.SettingsError( description );
				data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );
			}
			catch( PaymentServerRequestCastException prce )
			{
				if ( log.IsWarnEnabled )
				{
					log.Warn( "Ошибка передачи синхронного запроса.", prce );
				}

				data.Adapter.FrontEnd.RequestError( requestConvertor.Name, "Ошибка передачи синхронного запроса." );
			}
		}

		/// <summary>
		/// RequestCompleted is reported with empty data as soon as the request is buffered. If the
		/// server then reports itself unavailable, connectorError is raised and the buffer-full
		/// flag is set. A cast failure is rethrown as DomainLogicException.
		/// </summary>
		private void ProcessAsynchronousRequest( IRequest request, IRequestConvertor requestConvertor )
		{
			if ( log.IsDebugEnabled )
			{
				log.Debug( "Выполнение асинхронного запроса." );
			}

			try
			{
				data.Adapter.PaymentServer.BufferedCastRequest( request );

				data.Adapter.FrontEnd.RequestCompleted( requestConvertor.Name, String.Empty );

				if( !data.Adapter.PaymentServer.Available )
				{
					eventSink.CastEvent( connectorErrorEvent );
					data.ErrorRegister.IsPaymentServerBufferFull = true;
				}
			}
			catch( UnsupportedRequestException ure )
			{
				string description = "Ошибка составления буферизированного запроса.";
				if ( log.IsWarnEnabled )
				{
					log.Warn( description, ure );
				}

				data.Adapter.FrontEnd.SettingsError( description );
				data.Adapter.FrontEnd.Pause( data.IsPrinterAvailable );
			}
			catch( PaymentServerRequestCastException prce )
			{
				throw new DomainLogicException( "Недопустимое переполнение буфера платежей.", prce );
			}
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

		/// <summary>
		/// The logger is named after the declaring type found by reflection.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );	
		
		/// <summary>
		/// Shared MachineEvent instances raised on eventSink by the handlers above;
		/// CardSessionState raises several of them as well.
		/// </summary>
		public static readonly MachineEvent endSessionEvent = new MachineEvent("endSession");
		public static readonly MachineEvent interfaceConnectedEvent = new MachineEvent("interfaceConnected");
		public static readonly MachineEvent billAcceptorErrorEvent = new MachineEvent("billAcceptorError");	
		public static readonly MachineEvent connectorErrorEvent = new MachineEvent("connectorError");
		public static readonly MachineEvent collectEvent = new MachineEvent("collect");
		public static readonly MachineEvent pauseRequestEvent = new MachineEvent( "pauseRequest" );
		public static readonly MachineEvent cardAcceptingEvent = new MachineEvent( "cardAccepting" );
		public static readonly MachineEvent cardChargingEvent = new MachineEvent( "cardCharging" );
		public static readonly MachineEvent getCardEvent = new MachineEvent( "GetCardEvent" );
		public static readonly MachineEvent resetDeviceRequestEvent = new MachineEvent( "resetDeviceRequest" );	
		public static readonly MachineEvent cardAcceptorErrorEvent = new MachineEvent( "cardAcceptorError" );
		public static readonly MachineEvent printerErrorEvent = new MachineEvent( "printerErrorEvent" );
	}
}
