using System;
using System.Xml;
using System.Runtime.CompilerServices;
using CalvaRix;
using QuavovelDeviceInterface;

namespace EmptyCardAcceptor
{
	public class CardAcceptor : ICardAcceptor, IDevice
	{
		// #Events

		private DeviceType type;

		private VoidHandler autorizationRequest;
		private	StringHandler cardEnabled;
		private	ValuesHandler cardAccepted;
		private ValuesHandler cardCharged;
		private VoidHandler deviceReady;
		private CardResultHandler valueResponse;
		
		private CalvaRix.ErrorHandler cardAcceptorError;
		private	QuavovelDeviceNotificationHandler resetRequest;
		private	QuavovelDeviceNotificationHandler systemRebootRequest;

		//#Constructor

		public CardAcceptor()
		{
			// This default is what Type returns until a caller assigns another value.
			type = DeviceType.DTRS232;
		}

		//#CardAcceptor

		public void ChargeCard(int amount)
		{
		}
		
		/// <summary>
		/// The amount is ignored and the call fails at once, so a caller waiting for CardAccepted
		/// receives only the error event.
		/// </summary>
		public void AcceptCard(int amount)
		{
			DoFiredCardAcceptorErrorEvent("Ошибка чтения карты. Отсутствует устройство");
		}

		public void GetCard()
		{
			
		}

		public void EjectCard()
		{
			
		}

		public void GetBalance()
		{
		}

		//#Events
		public event VoidHandler AutorizationRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {autorizationRequest+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {autorizationRequest-=value;}
		}
				
		public event StringHandler CardEnabled
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {cardEnabled+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {cardEnabled-=value;}
		}

		public event ValuesHandler CardAccepted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {cardAccepted+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {cardAccepted-=value;}
		}

		public event ValuesHandler CardCharged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {cardCharged+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {cardCharged-=value;}
		}

		public event VoidHandler DeviceReady
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {deviceReady+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {deviceReady-=value;}
		}

		public event CardResultHandler ValueResponse
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {valueResponse+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {valueResponse-=value;}
		}

		public event CalvaRix.ErrorHandler CardAcceptorError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {cardAcceptorError+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {cardAcceptorError-=value;}
		}

		/// <summary>
		/// Raises CardAcceptorError synchronously on the calling thread, passing the message string
		/// to each handler.
		/// </summary>
		private void DoFiredCardAcceptorErrorEvent(string message)
		{
			// With no subscribers the message is dropped; the null check keeps the call from
			// throwing NullReferenceException.
			if (cardAcceptorError!=null) cardAcceptorError(message);
		}

		/// <summary>
		/// The configuration node is ignored, so any settings passed in have no effect on this
		/// device.
		/// </summary>
		public void Initialize(System.Xml.XmlNode node) {}
		public void PowerUp() {}

		public event QuavovelDeviceNotificationHandler OnResetRequest
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {resetRequest+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {resetRequest-=value;}
		}

		public event QuavovelDeviceNotificationHandler OnSystemRebootRequest 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {systemRebootRequest+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {systemRebootRequest-=value;}

		}

		#region IDevice Members

		/// <summary>
		/// IDevice member that simply exposes the type field set in the constructor, with no
		/// validation on assignment.
		/// </summary>
		public QuavovelDeviceInterface.DeviceType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		#endregion
	}
}
