/*
 * Collects the printer code's integer settings, status codes, mode numbers and wait times as
 * constants in one class, whose private constructor stops anyone from creating instances.
 */
using EldeLia;

namespace FrPrinter
{
	internal class Constants
	{
		public const int presenterInTimeout = 300;
		public const int timePerPixel = 3;
		public const int letterHeight = 10;

		public const int timeout = 100;

		public const int presenterTimeCode = 1;

		public const int disableAutoCutCode = 0;
		public const int enableAutoCutCode = 1;

		/// <summary>
		/// The six status codes run from 0 to 5 without gaps.
		/// </summary>
		public const int readyCode = 0;
		public const int passivePaperAbsenceCode = 1;
		public const int activePaperAbsenceCode = 2;
		public const int afterPaperAbsenceCode = 3;
		public const int shortBusyCode = 4;
		public const int longBusyCode = 5;

		public const int openShiftAvailableMode = 2;
		public const int openShiftDisabledMode = 3;
		public const int closedShiftMode = 4;
		public const int sessionExpiredMode = 3;
		public const int openDocumentMode = 8;

		public const int sellCheckType = 0;

		/// <summary>
		/// BufferOverflowWait is ten times each of the other three waits: 2000 against 200.
		/// </summary>
		public const int PrintingPreviousCommandWait = 200;
		public const int NoConnectionWait = 200;
		public const int FinalizeWait = 200;
		public const int BufferOverflowWait = 2000;

		public const int OperationTimeout = 5000;

		private Constants()
		{
		}
	}
}
