/*
 * Sequential, auto-charset layout for PPP IP data, with client and server addresses held as inline
 * strings of 16 characters.
 */
using System.Runtime.InteropServices;

namespace Ras
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal class RASPPPIP
    {
        /// <summary>
        /// dwSize is filled from this class's own marshaled size.
        /// </summary>
        public readonly int dwSize = Marshal.SizeOf(typeof (RASPPPIP));
        public uint dwError = 0;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szIpAddress = null;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szServerIpAddress = null;
        public uint dwOptions = 0;
        public uint dwServerOptions = 0;
    }
}
