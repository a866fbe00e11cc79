using System;
using System.Linq;
using System.Runtime.InteropServices;
using Ras;

namespace Ras
{
    // [StructLayout] MSDN: http://msdn.microsoft.com/en-us/library/aa446536.aspx
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    /// <summary>
    /// The RasEntry structure contains information about a phone-book entry.
    /// </summary>
    /// <remarks>
    /// Because this structure has grown over time, any code that uses it must check the dwSize member to determine which version of the structure is being used.
    /// </remarks>
    struct _RASENTRY
    {
        /// <summary>
        /// The size, in bytes, of the RASENTRY structure. The caller must set this member to sizeof(RASENTRY) before calling the structure. This allows the structure to grow while preserving backward compatibility with the version 4.0 RASENTRY structure.
        /// </summary>
        public UInt32 dwSize;
        /// <summary>
        /// Set of bit flags that define conditions under which the phone book entry is edited.
        /// </summary>
        public UInt32 dwfOptions;
        /// <summary>
        /// Identifies the country code to be used when dialing the server. This code is used by Telephony API (TAPI). An application should not use a value of zero for dwCountryID.
        /// </summary>
        public UInt32 dwCountryID;
        /// <summary>
        /// Identifies the country code to be used when dialing the server. This code is used by Microsoft ISDN adapters.
        /// </summary>
        public UInt32 dwCountryCode;
        /// <summary>
        /// Area code part of the phone number. For example, "206" or "425". Maximum characters including null should be RAS_MaxAreaCode.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxAreaCode) + 1)]
        public string szAreaCode;
        /// <summary>
        /// Local part of the phone number. For example, "447" or "822". Maximum characters including null should be RAS_MaxPhoneNumber.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxPhoneNumber) + 1)]
        public string szLocalPhoneNumber;
        /// <summary>
        /// RASIPO value for the offset in milliseconds from the current time on the switch. This should be zero if the user does not want to synchronize the time and otherwise should be the last offset reported by the server.
        /// </summary>
        public UInt32 dwAlternateOffset;
        /// <summary>
        /// IP address of type RASIPADDR of the PPP client. IP address resolution is requested from the server if the initial value is 0.0.0.0. This member is ignored if dwfOptions does not have the RASEO_SpecificIpAddr bit set.
        /// </summary>
        public RASIPADDR ipaddr;
        /// <summary>
        /// IP address of type RASIPADDR of the primary DNS server. DNS server address resolution is requested from the server if the initial value for DNS and DNS Alt is 0.0.0.0. PPP clients specify this member. This member is ignored if dwfOptions does not have the RASEO_SpecificNameServers bit set.
        /// </summary>
        public RASIPADDR ipaddrDns;
        /// <summary>
        /// IP address of type RASIPADDR of the secondary DNS server. DNS server address resolution is requested from the server if the initial value for DNS and DNS Alt is 0.0.0.0. PPP clients specify this member. This member is ignored if dwfOptions does not have the RASEO_SpecificNameServers bit set.
        /// </summary>
        public RASIPADDR ipaddrDnsAlt;
        /// <summary>
        /// IP address of type RASIPADDR of the primary WINS server. WINS server address resolution is requested from the server if the initial value for WINS and WINS Alt is 0.0.0.0. PPP clients specify this member. This member is ignored if dwfOptions does not have the RASEO_SpecificNameServers bit set.
        /// </summary>
        public RASIPADDR ipaddrWins;
        /// <summary>
        /// IP address of type RASIPADDR of the secondary WINS server. WINS server address resolution is requested from the server if the initial value for WINS and WINS Alt is 0.0.0.0. PPP clients specify this member. This member is ignored if dwfOptions does not have the RASEO_SpecificNameServers bit set.
        /// </summary>
        public RASIPADDR ipaddrWinsAlt;
        /// <summary>
        /// Frame size in milliseconds that is used in multilink speed calculations.
        /// </summary>
        public UInt32 dwFrameSize;
        /// <summary>
        /// Indicates if NetBEUI, IPX, or IP is allowed over this link.
        /// </summary>
        public UInt32 dwfNetProtocols;
        /// <summary>
        /// Type of framing used for the connecton of this type of entry. You must combine one value from the first group and one value from the second group to define the framing type.
        /// </summary>
        public UInt32 dwFramingProtocol;
        /// <summary>
        /// Path and file name of the script file associated with the phone book entry, or an empty string if there is no script file for the entry.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)]
        public string szScript;
        /// <summary>
        /// Path and file of the DLL containing the autodial function for the entry. If this member is empty, the Remote Access API uses ias.dll, which is in the system directory. If this entry is only used for X.25, this member should be an empty string ("\0").
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)]
        public string szAutodialDll;
        /// <summary>
        /// Name of the autodial function within the DLL specified by szAutodialDll. If this member is empty and szAutodialDll is also empty, the Remote Access API calls the RasAutoDialDefaultW function, which dials the entry without using the extended autodialing services. If this entry is only used for X.25, this member should be an empty string ("\0").
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)]
        public string szAutodialFunc;
        /// <summary>
        /// Type of device used for the connection: modem, ISDN, X.25, or direct communication via serial cable or null modem.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxDeviceType) + 1)]
        public string szDeviceType;
        /// <summary>
        /// Name of a specific device used for the connection: a modem installed on the computer, an ISDN adapter installed on the computer, the name of an X.25 PAD, or the name of a serial port or null modem installed on the computer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxDeviceName) + 1)]
        public string szDeviceName;
        /// <summary>
        /// Name of the X.25 PAD type if szDeviceType is RASDT_X25.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxPadType) + 1)]
        public string szX25PadType;
        /// <summary>
        /// X.25 address for the connection if szDeviceType is RASDT_X25. This member is not used for ISDN.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxX25Address) + 1)]
        public string szX25Address;
        /// <summary>
        /// X.25 facilities for the connection if szDeviceType is RASDT_X25. This member is not used for ISDN.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxFacilities) + 1)]
        public string szX25Facilities;
        /// <summary>
        /// X.25 user data for the connection if szDeviceType is RASDT_X25. This member is not used for ISDN. The user data must be NULL terminated. Server-to-server connections generally do not require user data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.RAS_MaxUserData) + 1)]
        public string szX25UserData;
        /// <summary>
        /// Number of channels to aggregate. This member is not used for ISDN.
        /// </summary>
        public UInt32 dwChannels;
        /// <summary>
        /// Reserved.
        /// </summary>
        public UInt32 dwReserved1;
        /// <summary>
        /// Reserved.
        /// </summary>
        public UInt32 dwReserved2;
        /// <summary>
        /// Number of subentries linked to this entry.
        /// </summary>
        public UInt32 dwSubEntries;
        /// <summary>
        /// One of the values that defines when additional subentries should be dialed. 
        /// RASEDM_DialAsNeeded 
        ///     Dials numbers in order until a connection is established. 
        /// RASEDM_DialAll 
        ///     Dials all numbers simultaneously. 
        /// RASEDM_DialAllPoints
        ///     Dials all entries simultaneously. 
        /// </summary>
        public UInt32 dwDialMode;
        /// <summary>
        /// Percentage of connect time, rounded down to the next whole percent, that additional subentries should be dialed. The scale is 0% (0) to 100% (100). For example, to dial a subentry when the time spent connecting is 30% longer than expected, set this member to 30. This member is ignored if the dwDialMode member is RASEDM_DialAsNeeded.
        /// </summary>
        public UInt32 dwDialExtraPercent;
        /// <summary>
        /// Time, in seconds, to sample for a connection speed before deciding whether to dial an additional subentry. The sample time begins when a connection to an entry is first made.
        /// A system administrator or user can configure this value for increased responsiveness. The value of dwDialExtraPercent takes presence over this value. If after this time the connection speed has dropped to less than an acceptable level (acceptable levels are set with the RASEDM_DialExtraPercent values), another subentry is dialed.
        /// </summary>
        public UInt32 dwDialExtraSampleSeconds;
        /// <summary>
        /// Percentage of idle connect time, rounded down to the next whole percent, that additional subentries should be hung up when they are not used. The scale is 0% (0) to 100% (100). For example, to hang up a subentry when the time spent idle is or exceeds 30% of its required connect time, set this member to 30. This member is ignored if the dwDialMode member is RASEDM_DialAsNeeded.
        /// If this member is set to 0, the value configured through Control Panel or the registry takes effect. If this member is set to 0xFFFFFFFF, an extra line is not hung up.
        /// </summary>
        public UInt32 dwHangUpExtraPercent;
        /// <summary>
        /// Time, in seconds, to sample for an idle connection percentage before deciding whether to hang up an unneeded subentry.
        /// </summary>
        public UInt32 dwHangUpExtraSampleSeconds;
        /// <summary>
        /// Reserved.
        /// </summary>
        public UInt32 dwIdleDisconnectSeconds;
        /// <summary>
        /// Type of entry.
        /// RASET_Phone 
        ///     Modem via telephone line or computer configured to receive calls. 
        ///     
        /// RASET_Vpn 
        ///     Virtual private network using the Internet. 
        ///     
        /// RASET_Direct 
        ///     Direct connection using serial cable or null modem. 
        ///     
        /// RASET_Internet
        ///     Modem over the Internet for future use. 
        ///     
        /// RASET_Broadband
        ///     DSL,ATM, or other high speed, always connected, connection for future use.
        /// </summary>
        public EntryTypes dwType;
        /// <summary>
        /// Type of encryption to use.
        /// </summary>
        public EncryptionTypes dwEncryptionType;
        /// <summary>
        /// EAP type identifier of the custom authentication provider. The Extensible Authentication Protocol (EAP) type is a numeric value defined in the Request for Comments (RFC) documents governing classes of EAP-based authentication. An authentication provider may interpret this member as a bitmap, allowing users to configure combinations of special security options. A user interface allowing the configuration of these special options may be available to the user as part of the Connection Manager profile or authentication provider installation.
        /// </summary>
        public UInt32 dwCustomAuthKey;
        /// <summary>
        /// Globally unique identifier (GUID) of the entry. This GUID is guaranteed to be unique across all computers. An application should not set values for this member.
        /// </summary>
        public GUID guidId;
        /// <summary>
        /// Name of a custom dialer used to set up the connection.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)]
        public string szCustomDialDll;
        /// <summary>
        /// Reserved.
        /// </summary>
        public UInt32 dwVpnStrategy;
        /// <summary>
        /// More bit flags that control how RAS establishes connections. 
        /// The application must set the bits it uses and clear the rest.
        /// </summary>
        public UInt32 dwfOptions2;
        /// <summary>
        /// The fields from here to the end come after dwfOptions2 in a fixed order. With
        /// LayoutKind.Sequential, the managed order is the native order. Inserting, removing or
        /// reordering any of them shifts every later offset. It also changes Marshal.SizeOf, which
        /// is the value dwSize has to carry so the callee can tell which version of the record it
        /// was given. Dropping the trailing fields gives a smaller size that matches a shorter
        /// record. Keeping only some of them gives a size that matches no version, and the call can
        /// be rejected or misread.
        /// </summary>
        public UInt32 dwfOptions3; // Reserved 00/12/01
        /// <summary>
        /// Unlike most text fields here, this length gets no +1. The buffer holds 256 characters in
        /// total, so at most 255 visible characters plus the terminator. ByValTStr cuts a longer
        /// string to fit and still writes the null. With CharSet.Auto on Unicode Windows, each
        /// character takes two bytes, so this field alone takes 512 bytes of the record. If the
        /// limit is changed, the size and every later offset move with it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxDnsSuffix)]
        public string szDnsSuffix; // Reserved 00/12/01
        /// <summary>
        /// This stays a plain 32-bit field. Changing it to another width would move
        /// szPrerequisitePbk and everything after it. Because the preceding text fields have even
        /// byte lengths under Unicode, this field lands on a four-byte boundary without padding.
        /// Under ANSI, a buffer length can be odd, and the marshaler inserts padding to align it.
        /// </summary>
        public UInt32 dwTcpWindowSize;  // TCP window size (for socket buffers)
        /// <summary>
        /// Path buffer sized at MAX_PATH with no extra slot. So 260 characters include the
        /// terminator, leaving 259 usable ones, or 520 bytes under Unicode. A longer path is
        /// silently truncated when the record is marshaled, so the stored path can differ from the
        /// one the caller assigned.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.MAX_PATH)]
        public string szPrerequisitePbk; // Pathname of the phonebook holding the prerequisite entry
        /// <summary>
        /// Entry names here are bounded by the UNLEN limit, not by RAS_MaxEntryName. The buffer is
        /// 256 + 1 = 257 characters, which is 514 bytes under Unicode. After the 520-byte path
        /// before it, this field begins on an even offset. Both values must stay in step with the
        /// native record, or dwRedialCount and dwRedialPause will be read from the wrong place.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)RasFieldSizeConstants.UNLEN) + 1)]
        public string szPrerequisiteEntry; // Name of the prerequisite entry
        /// <summary>
        /// 32-bit unsigned count. A value of zero and the largest values are passed through without
        /// checks, so any range rule has to be enforced by the caller before the record is handed
        /// over.
        /// </summary>
        public UInt32 dwRedialCount; // # of time for redial
        /// <summary>
        /// This is the last field, so its end marks the end of the record. Marshal.SizeOf of this
        /// struct includes it, plus any trailing padding to a four-byte multiple. New fields may
        /// only be appended after it, and only if the native record has them in that same position.
        /// </summary>
        public UInt32 dwRedialPause; // # of seconds to pause between redialing
    }
}
