/*
 * Wraps the native SCMetPay.dll entry points, which cover card checks, purse selection, PIN entry,
 * hardware claim, balance, and debits and credits split into prepare and complete steps. Each
 * public method returns the native int status unchanged. SelectPurse also decodes the purse block
 * the native side fills and caches its currency code and exponent. PurseExponent and CurrencyCode
 * read that cache, so they only hold purse data after SelectPurse has run.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SydeVia.SolneFen
{
    class SCMetPayLib
    {
        /// <summary>
        /// Sequential layout and a class (reference type) let the native side fill this block in
        /// place through the [In, Out] parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class SCMP_PURSEINFO
        {
            /// <summary>
            /// Holds the marshalled byte size of this block, computed from the class layout when
            /// each instance is created.
            /// </summary>
            public int dwSize = Marshal.SizeOf(typeof(SCMP_PURSEINFO));

            /// <summary>
            /// Marshalled as exactly three inline bytes, which SelectPurse decodes as ASCII.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] CurrencyCode = new byte[3];

            /// <summary>
            /// Marshalled as one signed byte. Because the block is passed in and out, the default
            /// of 1 comes back if the native side leaves it unwritten.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]                    
            public sbyte nExponent = 1;
        }

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPInit();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPClose();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPCheckCard(IntPtr pvReserved);

        [DllImport("SCMetPay.dll", CharSet = CharSet.Ansi)]
        private static extern int SCMPSelectPurse(byte nPurseNumber, [In, Out] SCMP_PURSEINFO pPurseInfo);

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPCheckPIN();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPStopEnteringPIN();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPPrepareDebit(uint dwAmount);

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPCompleteDebit();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPEjectCard(uint dwReserved);

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPTakeHW();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPReleaseHW();

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPGetBalance(out uint pdwBalance);

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPPrepareCredit(uint dwAmount);

        [DllImport("SCMetPay.dll")]
        private static extern int SCMPCompleteCredit();

        /// <summary>
        /// Stays null, and exponent stays 0, until SelectPurse runs.
        /// </summary>
        private string currencyCode = null;
        private int exponent = 0;

        public int Initialize()
        {
            return SCMPInit();
        }

        public int Close()
        {
            return SCMPClose();
        }

        public int CheckCard()
        {
            // The reserved pointer argument is always passed as null.
            return SCMPCheckCard(IntPtr.Zero) ;
        }

        public int SelectPurse(byte purseNumber)
        {
            SCMP_PURSEINFO purseInfo = new SCMP_PURSEINFO();
            // The status is kept for the return, but the cache below is overwritten whether or not
            // the call succeeded.
            int x = SCMPSelectPurse(purseNumber, purseInfo);
            ASCIIEncoding ascii_encoding = new ASCIIEncoding();
            // Decodes all three bytes without trimming, so the string always has three characters,
            // with any non-ASCII byte replaced by a substitute character.
            currencyCode = ascii_encoding.GetString(purseInfo.CurrencyCode);
            // Widening from sbyte keeps the sign, so a byte read as -2 is cached as -2.
            exponent = purseInfo.nExponent;
            return x;
        }

        public int CheckPIN()
        {
            return SCMPCheckPIN();
        }

        public int CancelPIN()
        {
            return SCMPStopEnteringPIN();
        }

        public int PrepareDebit(uint amount)
        {
            return SCMPPrepareDebit(amount);
        }

        public int CompleteDebit()
        {
            return SCMPCompleteDebit();
        }

        public int EjectCard()
        {
            // Passes 0 for the reserved argument.
            return SCMPEjectCard(0);
        }

        public int TakeHW()
        {
            return SCMPTakeHW();
        }

        public int ReleaseHW()
        {
            return SCMPReleaseHW();
        }

        public int GetBalance(out uint balance)
        {
            // The native side writes the balance straight into the caller's variable.
            return SCMPGetBalance(out balance);
        }

        public int PrepareCredit(uint amount)
        {
            return SCMPPrepareCredit(amount);
        }

        public int CompleteCredit()
        {
            return SCMPCompleteCredit();
        }

        /// <summary>
        /// Returns the last exponent cached by SelectPurse, or 0 if it has not run.
        /// </summary>
        public int PurseExponent
        {
            get { return exponent; }
        }

        /// <summary>
        /// Returns the three-character code from the last SelectPurse call, or null before one.
        /// </summary>
        public string CurrencyCode
        {
            get { return currencyCode; }
        }
    }
}
