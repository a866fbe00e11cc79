/*
 * Declares the rasapi32.dll functions the library calls, the enums they use and the layouts that
 * are marshaled to and from them, plus RasCheck to turn return codes into exceptions. The classes
 * RASDIALPARAMS, RASCONNSTATUS and RasStats set their own dwSize from their marshaled size, so a
 * new instance can be passed as it is. RASCONN is a struct without initializers, so the caller
 * sets its dwSize.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ras
{
    /// <summary>
    /// Функции rasapi32.dll, которые вызывает библиотека. Каждая возвращает код ошибки RAS (0 - успех).
    /// </summary>
    internal static class RasAPI
    {
        /// <summary>
        /// Every import below uses CharSet.Auto, which binds to the Unicode W exports on Windows
        /// NT; the string fields of the layouts below use the same character width.
        /// </summary>
        private const string RasDll = "rasapi32.dll";

        /// <summary>
        /// RAS calls lpvNotifier for as long as the dial runs, so the caller must keep the delegate
        /// referenced until then, because the marshaler does not keep it alive; the connection
        /// handle comes back through lphRasConn.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasDial([MarshalAs(UnmanagedType.AsAny)] object lpRasDialExtensions, string lpszPhonebook,
            [In] RASDIALPARAMS lpRasDialParams, uint dwNotifierType, RasDialFunc1 lpvNotifier, ref IntPtr lphRasConn);

        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasHangUp(IntPtr hrasconn);

        /// <summary>
        /// RASCONNSTATUS is a class, so it is passed by reference and [In, Out] copies the native
        /// results back into the same object.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasGetConnectStatus(IntPtr hrasconn, [In, Out] RASCONNSTATUS lprasconnstatus);

        /// <summary>
        /// lpcb passes the buffer size in bytes and receives the size RAS used or needs.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasGetProjectionInfo(IntPtr hrasconn, RASPROJECTION rasprojection, [In, Out] RASPPPIP lpprojection, ref uint lpcb);

        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasGetConnectionStatistics(IntPtr hrasconn, [In, Out] RasStats lpStatistics);

        /// <summary>
        /// lpcb is the byte size of the array and lpcConnections receives how many elements RAS
        /// filled; the array's dwSize must be set before the call.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, out int lpcConnections);

        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasSetEntryProperties(string lpszPhonebook, string lpszEntry, ref _RASENTRY lpRasEntry, int dwEntryInfoSize,
            byte[] lpbDeviceInfo, int dwDeviceInfoSize);

        /// <summary>
        /// IntPtr.Zero for both device-info arguments reads the entry without any device data.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasGetEntryProperties(string lpszPhonebook, string lpszEntry, ref _RASENTRY lpRasEntry, ref int lpdwEntryInfoSize,
            IntPtr lpbDeviceInfo, IntPtr lpdwDeviceInfoSize);

        /// <summary>
        /// cBufSize counts characters; RasException passes the capacity of its StringBuilder here.
        /// </summary>
        [DllImport(RasDll, CharSet = CharSet.Auto)]
        public static extern uint RasGetErrorString(uint uErrorValue, StringBuilder lpszErrorString, int cBufSize);

        /// <summary>
        /// Бросает RasException, если код возврата функции RAS не нулевой.
        /// </summary>
        public static void RasCheck(uint rc)
        {
            // The exception keeps the code in ErrorCode and takes its message from
            // RasGetErrorString, or a generic text with the code if that lookup fails.
            if (rc != 0)
            {
                throw new RasException(rc);
            }
        }
    }

    /// <summary>
    /// Уведомление о ходе асинхронного дозвона (RasDial с типом уведомления 1).
    /// </summary>
    public delegate void RasDialFunc1(IntPtr hrasconn, uint unMsg, RASCONNSTATE rascs, uint dwError, uint dwExtendedError);

    /// <summary>
    /// Values count up from 0 to RASCS_SubEntryDisconnected = 23; the next group restarts at
    /// 0x1000, so RASCS_RetryAuthentication is 0x1001, and RASCS_Disconnected is 0x2001.
    /// </summary>
    public enum RASCONNSTATE
    {
        RASCS_OpenPort = 0,
        RASCS_PortOpened,
        RASCS_ConnectDevice,
        RASCS_DeviceConnected,
        RASCS_AllDevicesConnected,
        RASCS_Authenticate,
        RASCS_AuthNotify,
        RASCS_AuthRetry,
        RASCS_AuthCallback,
        RASCS_AuthChangePassword,
        RASCS_AuthProject,
        RASCS_AuthLinkSpeed,
        RASCS_AuthAck,
        RASCS_ReAuthenticate,
        RASCS_Authenticated,
        RASCS_PrepareForCallback,
        RASCS_WaitForModemReset,
        RASCS_WaitForCallback,
        RASCS_Projected,
        RASCS_StartAuthentication,
        RASCS_CallbackComplete,
        RASCS_LogonNetwork,
        RASCS_SubEntryConnected,
        RASCS_SubEntryDisconnected,
        RASCS_Interactive = 0x1000,
        RASCS_RetryAuthentication,
        RASCS_CallbackSetByCaller,
        RASCS_PasswordExpired,
        RASCS_InvokeEapUI,
        RASCS_Connected = 0x2000,
        RASCS_Disconnected
    }

    public enum RASPROJECTION
    {
        RASP_PppIp = 0x8021
    }

    internal enum EntryTypes
    {
        RASET_Phone = 1,
        RASET_Vpn = 2,
        RASET_Direct = 3,
        RASET_Internet = 4,
        RASET_Broadband = 5
    }

    internal enum EncryptionTypes
    {
        ET_None = 0,
        ET_Require = 1,
        ET_RequireMax = 2,
        ET_Optional = 3
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal class RASDIALPARAMS
    {
        /// <summary>
        /// dwSize comes from this class's own marshaled layout, which includes the fixed string
        /// buffers and the pointer-sized dwCallbackId, so the value differs between 32-bit and
        /// 64-bit processes.
        /// </summary>
        public int dwSize = Marshal.SizeOf(typeof(RASDIALPARAMS));
        /// <summary>
        /// Each ByValTStr buffer holds the maximum length plus one character for the terminating
        /// null; a longer string is cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxEntryName + 1)] public string szEntryName = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)] public string szPhoneNumber = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxCallbackNumber + 1)] public string szCallbackNumber = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.UNLEN + 1)] public string szUserName = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.PWLEN + 1)] public string szPassword = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.DNLEN + 1)] public string szDomain = null;
        public int dwSubEntry = 0;
        public IntPtr dwCallbackId = IntPtr.Zero;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct RASCONN
    {
        public int dwSize;
        public IntPtr hrasconn;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxEntryName + 1)] public string szEntryName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxDeviceType + 1)] public string szDeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxDeviceName + 1)] public string szDeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)] public string szPhonebook;
        public int dwSubEntry;
        public GUID guidEntry;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal class RASCONNSTATUS
    {
        public int dwSize = Marshal.SizeOf(typeof(RASCONNSTATUS));
        /// <summary>
        /// Stays RASCS_OpenPort (0) until RasGetConnectStatus fills it.
        /// </summary>
        public RASCONNSTATE rasconnstate = RASCONNSTATE.RASCS_OpenPort;
        public uint dwError = 0;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxDeviceType + 1)] public string szDeviceType = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxDeviceName + 1)] public string szDeviceName = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)] public string szPhoneNumber = null;
    }

    /// <summary>
    /// Статистика соединения (RAS_STATS).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RasStats
    {
        /// <summary>
        /// No CharSet is needed because the layout has no strings; every counter is an unsigned
        /// 32-bit value.
        /// </summary>
        public int dwSize = Marshal.SizeOf(typeof(RasStats));
        public uint dwBytesXmited;
        public uint dwBytesRcved;
        public uint dwFramesXmited;
        public uint dwFramesRcved;
        public uint dwCrcErr;
        public uint dwTimeoutErr;
        public uint dwAlignmentErr;
        public uint dwHardwareOverrunErr;
        public uint dwFramingErr;
        public uint dwBufferOverrunErr;
        public uint dwCompressionRatioIn;
        public uint dwCompressionRatioOut;
        public uint dwBps;
        public uint dwConnectDuration;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RASIPADDR
    {
        public byte a;
        public byte b;
        public byte c;
        public byte d;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct GUID
    {
        /// <summary>
        /// Sixteen bytes in all: 4 + 2 + 2 + the eight bytes of Data4.
        /// </summary>
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public byte[] Data4;
    }
}
