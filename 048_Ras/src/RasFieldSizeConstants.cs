/*
 * Holds maximum character counts for fixed-size RAS strings; marshalled string fields cast these
 * to int, some adding one for the terminating null and others using them unchanged.
 */
namespace Ras
{
    internal enum RasFieldSizeConstants : uint
    {
        RAS_MaxDeviceType = 16,
        RAS_MaxPhoneNumber = 128,
        RAS_MaxIpAddress = 15,
        RAS_MaxIpxAddress = 21,
        RAS_MaxEntryName = 256,
        RAS_MaxDeviceName = 128,
        RAS_MaxCallbackNumber = 128,
        RAS_MaxAreaCode = 10,
        RAS_MaxPadType = 32,
        RAS_MaxX25Address = 200,
        RAS_MaxFacilities = 200,
        RAS_MaxUserData = 200,
        RAS_MaxReplyMessage = 1024,
        RAS_MaxDnsSuffix = 256,
        UNLEN = 256,
        PWLEN = 256,
        DNLEN = 15,
        /// <summary>
        /// Path fields use this count as the full buffer size, with no extra character added.
        /// </summary>
        MAX_PATH = 260,
    }
}
