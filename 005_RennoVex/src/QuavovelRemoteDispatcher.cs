using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;

using SybeTia;

using log4net;

namespace RennoVex
{
	/// <summary>
	/// Класс представляет из себя реализацию интерфейса IQuavovelRemoteDispatcher,
	/// через который можно выполнять вызовы спереди назад (в терминах приложения).
	/// Например, вызовы инициаторов со стороны интерфейса пользователя и
	/// отклики на эти вызовы со стороны оборудования, драйверов и т.п.
	/// </summary>
	public partial class QuavovelRemoteDispatcher : MarshalByRefObject,
		IQuavovelRemoteDispatcher
	{
		/// <summary>
		/// The logger is named after the declaring type, so log4net configuration for this class
		/// applies to both partial files.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		#region Взаимодействие со спецификацией

		/// <summary>
		/// Ссылка на объект QuavovelRemoteDispatcher.
		/// </summary>
		private static QuavovelRemoteDispatcher instance = null;
		/// <summary>
		/// Доступ к синглтону.
		/// </summary>
		static public QuavovelRemoteDispatcher Instance
		{
			get
			{
				// This is null until a dispatcher has been constructed. After that it is the most
				// recently constructed one.
				return instance;
			}
		}

		/// <summary>
		/// Объект-фабрика, который занимается созданием объектов текущей спецификации.
		/// </summary>
		static FrontEnd frontEnd = null;

		#endregion

		/// <summary>
		/// Статический метод, вызывающийся при подлинковке адаптера интерфейса
		/// к конкретной спецификации.
		/// </summary>
		/// <param name="frontEnd">Ссылка на объект-фабрику, занимающийся созданием объектов текущей спецификации.</param>
		static public void AddServiceLink(FrontEnd frontEnd)
		{
			if(log.IsDebugEnabled)
			{
				log.Debug("Подлинковка адаптера интерфейса.");
			}

			// Each call replaces the previously linked factory. Until a non-null factory is
			// linked, every command method below does nothing and reports nothing.
			QuavovelRemoteDispatcher.frontEnd = frontEnd;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public QuavovelRemoteDispatcher()
		{
			// Every construction overwrites the shared reference, so Instance follows the last
			// object created, whether by remoting or by local code.
			instance = this;
		}

        /// <summary>
        /// Удаляет ссылку instance
        /// </summary>
        ~QuavovelRemoteDispatcher()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Удаление объекта QuavovelRemoteDispacther - работает деструктор.");
            }
            // This runs on the finalizer thread and clears the shared reference only while it
            // still points to this object, so a newer dispatcher stays reachable through Instance.
            System.Threading.Interlocked.CompareExchange(ref instance, null, this);
        }

		/// <summary>
		/// Делаем этот класс вечным. Это означает отказ от использования
		/// ограничения его время жизни конкретным временем. Таким образом,
		/// предположительно любой вызов извне будет резолвиться в ссылку
		/// на эту же вещь. По крайней мере в рамках выполнения приложения.
		/// </summary>
		/// <returns>Null - времени жизни не существует.</returns>
		public override object InitializeLifetimeService()
		{
			// A null lease means remoting never expires this object. Without it, the default lease
			// would disconnect clients after idle time.
			return null;
		}

		/// <summary>
		/// This drops every subscriber of every event at once. Until the interfaces subscribe
		/// again, raising any event reaches nobody.
		/// </summary>
		public void ResetConnection()
		{
			stop				= null;
			pause				= null;
			resume				= null;
			requestCompleted	= null;
			requestError		= null;
			billAcceptanceStarted = null;
			checkPrinted		= null;
			printerError		= null;
			billAccepted		= null;
			billReturned		= null;
			billAcceptorError	= null;
			cardAccepted		= null;
			cardAcceptorErrorr		= null;
			cardAuthorizationRequest = null;
			cardCharged			= null;
			cardEnabled			= null;
            cardAcceptorReady   = null;
            cardValueResponse   = null;
            settingsError       = null;
            simpleDeviceSuccess = null;
            simpleDeviceFailure = null;
		}

		/// <summary>
		/// This and the methods below forward a user-interface command to the linked factory. A
		/// command that arrives before AddServiceLink is silently lost, and the caller is not told.
		/// </summary>
		public void InterfaceConnected()
		{
			if(frontEnd != null)
			{
				frontEnd.OnInterfaceConnected();
			}
		}

		public void BeginSession()
		{
			if(frontEnd != null)
			{
				frontEnd.OnBeginSession();
			}
		}

		public void EndSession()
		{
			if(frontEnd != null)
			{
				frontEnd.OnEndSession();
			}
		}

		/// <summary>
		/// The nominals string is passed on unparsed; its format is up to the factory.
		/// </summary>
		public void EnableBillAcceptor(string forbiddenNominals)
		{
			if(frontEnd != null)
			{
				frontEnd.OnEnableBillAcceptor(forbiddenNominals);
			}
		}

		public void DisableBillAcceptor()
		{
			if(frontEnd != null)
			{
				frontEnd.OnDisableBillAcceptor();
			}
		}

		public void PrintCheck(string type, string parameters)
		{
			if(frontEnd != null)
			{
				frontEnd.OnPrintCheck(type, parameters);
			}
		}

		public void CreateRequest(string type, string parameters)
		{
			if(frontEnd != null)
			{
				frontEnd.OnCreateRequest(type, parameters);
			}
		}

		/// <summary>
		/// The amount is passed unchanged, with no range check here. Zero and negative values reach
		/// the factory as they are.
		/// </summary>
		public void AcceptCard(int amount)
		{
			if(frontEnd != null)
			{
				frontEnd.OnAcceptCard(amount);
			}
		}

		public void ChargeCard(int amount)
		{
			if(frontEnd != null)
			{
				frontEnd.OnChargeCard(amount);
			}
		}

        public void GetBalance()
        {
            if(frontEnd != null)
            {
                frontEnd.OnGetBalance();
            }
        }

        public void EjectCard()
        {
            if(frontEnd != null)
            {
                frontEnd.OnEjectCard();
            }
        }

        public void GetCard()
        {
            if(frontEnd != null)
            {
                frontEnd.OnGetCard();
            }
        }

        public void CallSimpleDevice(string name, string parameters)
		{
			if(frontEnd != null)
			{
				frontEnd.OnCallSimpleDevice(name, parameters);
			}
		}
	}
}
