/*
 * Wraps a single Windows dial-up (RAS) connection: dial settings accumulate in a RASDIALPARAMS
 * block through the constructors and properties, Dial passes them with the phonebook to RasDial,
 * and HangUp tears the link down by its handle. The handle in _Handle is the shared state: Dial
 * only dials when it is zero or no longer valid, and HangUp, the IP properties and GetStats all
 * act on it. Dial progress comes back through OnDialNotify1, which turns each state change into a
 * DialNotify1 event and raises Connected on success. Failures from RAS calls in Dial and HangUp
 * are reported through the Error event instead of being thrown.
 */
using System;
using System.Net;
using System.Reflection;

using log4net;

namespace Ras
{
    public class RasConnection
    {
        /// <summary>
        /// Logger named after the declaring type, so its output can be filtered per class.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(
			MethodBase.GetCurrentMethod().DeclaringType);

        #region Private variables
        /// <summary>
        /// Status code from RasGetConnectStatus meaning the handle no longer refers to a live
        /// connection; Dial and HangUp both test for it.
        /// </summary>
        private const int ERROR_INVALID_HANDLE = 6;
        /// <summary>
        /// Zero means no connection; set by RasDial and reset to zero only by Dial or HangUp.
        /// </summary>
        private IntPtr _Handle;		// DialUp Connection handle
        private RASDIALPARAMS _Params = new RASDIALPARAMS();		// DialUp Entry setup
        /// <summary>
        /// Held in a field so the callback delegate stays reachable for as long as the object
        /// lives, while native code may still call it.
        /// </summary>
        private RasDialFunc1 _DialNotifyDelegate = null;
        private string _Phonebook = "";
        #endregion

        #region Events

        /// <summary>
        /// Событие, присходящее при изменении состояния соединения.
        /// </summary>
        public event RasDialNotify1EventHandler DialNotify1;

        public event RasErrorEventHandler Error;

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        #endregion

        #region ctr

        public RasConnection()
        {
            // Only wires the dial callback; the dial settings must be set through the properties
            // before Dial.
            Init();
        }

        public RasConnection(String phoneNumber, String userName, String password, String domain)
        {
            Init();
            _Params.szPhoneNumber = phoneNumber;
            _Params.szUserName = userName;
            _Params.szPassword = password;
            _Params.szDomain = domain;
        }

        /// <summary>
        /// Wraps an already existing connection found from a RASCONN record. Init is not called, so
        /// no callback delegate exists and the finalizer will not hang this connection up.
        /// </summary>
        internal RasConnection(RASCONN conn)
        {
            _Handle = conn.hrasconn;
            _Params.szPhoneNumber = conn.szPhonebook;
            _Params.szEntryName   = conn.szEntryName;
            _Params.dwSubEntry	  = conn.dwSubEntry;
            _Phonebook            = conn.szPhonebook;
        }

        ~RasConnection()
        {
            // Only objects built by the public constructors have a delegate, so only they are hung
            // up on finalization.
            if (_DialNotifyDelegate != null) HangUp();
        }

        void Init()
        {
            _DialNotifyDelegate = new RasDialFunc1(OnDialNotify1);        
        }		
        #endregion

        #region Public property
        public IntPtr Handle 
        {
            get {return _Handle;}
        }

        public string UserName
		{
            get {return _Params.szUserName;}
            set {_Params.szUserName = value;}
		}

        public string Password
		{
            get {return _Params.szPassword;}
            set {_Params.szPassword = value;}
		}

        public string PhoneNumber
		{
            get {return _Params.szPhoneNumber;}
            set {_Params.szPhoneNumber = value;}
		}

        public string CallbackNumber
		{
            get {return _Params.szCallbackNumber;}
            set {_Params.szCallbackNumber = value;}
		}

        public string Domain
		{
            get {return _Params.szDomain;}
            set {_Params.szDomain = value;}
		} 

        public string Phonebook
		{
            get {return _Phonebook;}
            set {_Phonebook = value;}
		}

        public string EntryName
		{
            get {return _Params.szEntryName;}
            set {_Params.szEntryName = value;}
		}

        public IPAddress IpAddress 
        {
            get 
            {
                // Queries the PPP IP projection of the current handle; size is set from dwSize,
                // and the address is parsed from whatever szIpAddress holds afterwards.
                RASPPPIP proj = new RASPPPIP();
                uint size = (uint)proj.dwSize;
                try
                {
                    RasAPI.RasCheck(RasAPI.RasGetProjectionInfo(_Handle, RASPROJECTION.RASP_PppIp, proj, ref size));
                }
                catch {}
                return IPAddress.Parse(proj.szIpAddress);
            }
        }

        public IPAddress ServerIpAddress 
        {
            get 
            {
                // Same projection query as IpAddress, reading the server-side address instead.
                RASPPPIP proj = new RASPPPIP();
                uint size = (uint)proj.dwSize;
                try
                {
                    RasAPI.RasCheck(RasAPI.RasGetProjectionInfo(_Handle, RASPROJECTION.RASP_PppIp, proj, ref size));
                }
                catch {}
                return IPAddress.Parse(proj.szServerIpAddress);
            }
        }
#endregion
        
		#region Public method
        /// <summary>
        /// Dials a specific entry (a connection point, that is, a telephone number, 
        /// or other information, of a destination), making it the active entry. 
        /// Only one connection to a specific entry is allowed per user session on any device on any LAN.
        /// </summary>
        public void Dial()
        {
            // A non-zero handle may be left over from an earlier call; it is checked before
            // dialing again.
            if(_Handle != IntPtr.Zero)
			{
				if (log.IsWarnEnabled)
				{
					log.Warn("RasDial: Handle is not null!");
				}

				RASCONNSTATUS lpRasConnStatus = new RASCONNSTATUS();;
				uint unReturn = RasAPI.RasGetConnectStatus(_Handle, lpRasConnStatus);
				// The old connection is gone, so the handle is cleared and dialing goes ahead.
				if (ERROR_INVALID_HANDLE == unReturn)
				{
					_Handle = IntPtr.Zero;
					if (log.IsWarnEnabled)
					{
						log.Warn("RasDial: Handle is ERROR_INVALID_HANDLE!");
					}
				}
				else
				{
					if (log.IsWarnEnabled)
					{
						log.Warn("RasDial: Handle is valid so return!");
					}
					// Any other status, including success, counts as an existing connection, and
					// no second dial is made.
					return;
				}
			}
			try
			{
				// The phonebook is passed separately from the dial parameters, and progress is
				// reported through OnDialNotify1 via the delegate.
				RasAPI.RasCheck(RasAPI.RasDial(null, _Phonebook, _Params, 1, _DialNotifyDelegate, ref _Handle));
				if (log.IsDebugEnabled)
				{
					log.Debug("RasDial: Success");
				}
			} 
			catch(RasException ex)
			{
				if(log.IsErrorEnabled)
				{
					log.Error("RasDial: exception ", ex);
				}

				// Errors are not rethrown; callers learn of them only through the Error event.
				OnError(ex.ErrorCode, ex.Message);
			}
        }
        /// <summary>
        /// Terminates a RAS connection. 
        ///  A RAS client calls this function to terminate a RAS connection synchronously. 
        ///  This function returns after the RAS connection is terminated and the RAS connection handle is no longer valid.
        /// </summary>
        public bool HangUp()
        {
            // No handle means nothing to hang up, which counts as success and raises no
            // Disconnected event.
            if( IntPtr.Zero == _Handle)
            {
                return true;
            }
			if(log.IsDebugEnabled)
			{
				log.Debug("Вызов метода HangUp");
			}
			RASCONNSTATUS lpRasConnStatus = new RASCONNSTATUS();
			uint unReturn;
            try
            {
				RasAPI.RasCheck(RasAPI.RasHangUp(_Handle));
				// Polls until the status call reports an invalid handle, i.e. the connection is
				// fully torn down; any other return code keeps the loop going.
				do
				{
					unReturn = RasAPI.RasGetConnectStatus(_Handle, lpRasConnStatus);
					if (ERROR_INVALID_HANDLE == unReturn)
					{
						if (log.IsInfoEnabled)
						{
							log.Info("RasHandle is ERROR_INVALID_HANDLE");
						}
						break;
					}				
					// Sleep(0) gives up the rest of the time slice between polls.
					System.Threading.Thread.Sleep(0);
				} while(true);
            }
            catch(RasException ex)
            {
				if(log.IsErrorEnabled)
				{
					log.Error("RasHangUp: exception", ex);
				}
				OnError(ex.ErrorCode, ex.Message);
				// On failure the handle is kept, so HangUp can be called again.
				return false;
            }
			if(log.IsDebugEnabled)
			{
				log.Debug( "RasHangUp return");
			}
			// Cleared only after teardown is confirmed, then Disconnected is raised.
			_Handle = IntPtr.Zero;
			OnDisconnected();
			return true;
        }
        /// <summary>
        /// The RasGetConnectionStatistics function retrieves statistics about the specified Remote Access connection
        /// </summary>
        public RasStats GetStats()
        {
            RasStats rs = new RasStats();
            try
            {
                // On a RasException the statistics object is still returned, just as it was
                // created.
                RasAPI.RasCheck(RasAPI.RasGetConnectionStatistics(_Handle, rs));
            }
            catch (RasException ) {}
            return rs;
        }
        #endregion

        #region Callback
        void OnDialNotify1(IntPtr hrasconn, uint unMsg, RASCONNSTATE rascs, uint dwError, uint dwExtendedError)
        {
            // Connected is raised only from here, after any DialNotify1 handlers run.
            if (DialNotify1 == null && Connected == null) return;
            string msg="";
            // A non-zero dwError takes priority: the message describes the error instead of the
            // state.
            if (dwError > 0)
            {
                msg = RasException.Code2RasErrorMessage(dwError);
            }
            else
            {
                msg = GetRasConnStateMessage(rascs);
            }
            RasDialNotify1EventArgs args = new RasDialNotify1EventArgs(hrasconn, unMsg, rascs, dwError, dwExtendedError, msg);
            if (DialNotify1 != null) DialNotify1(this, args);
            // Connected needs both the connected state and a zero error code.
            if (RASCONNSTATE.RASCS_Connected == args.ConnectionState && dwError == 0)
            {
                OnConnected();
            }
        }

        void OnError(uint errorCode, string errorMessage)
        {
            if (Error == null) return;
            RasErrorEventArgs args = new RasErrorEventArgs(errorCode, errorMessage);
            Error(this, args);
        }

        void OnConnected()
        {
            if ( Connected == null ) return;
            EventArgs e = new EventArgs();
            Connected(this, e);
        }

        void OnDisconnected()
        {
            if(Disconnected == null) return;
            EventArgs e = new EventArgs();
            Disconnected(this, e);        
        }
        #endregion

        /// <summary>
        /// Uses the enum member name as the message, e.g. RASCS_Connected gives "RASCS_Connected".
        /// </summary>
        private static string GetRasConnStateMessage(RASCONNSTATE state)
        {
            string result = "";
            result = state.ToString().Trim();
            return result;
        }
    }
}
