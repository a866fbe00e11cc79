/*
 * Gathers compile-time values shared across the driver into one uninstantiable class. These are
 * Russian message texts for error descriptions, an attemptCount of 3, two blocks of device status
 * codes, and integer result codes where zero means success. Every member is const, so each value
 * is copied into the code that uses it.
 */
namespace DraroVan
{
	sealed class Constants
	{
		public const string openPortErrorText = "Ошибка открытия порта.";
		public const string transportErrorText = "Ошибка передачи команды купюроприемнику.";
		public const string jamInAcceptorErrorText = "Купюра застряла в купюроприемнике.";
		public const string jamInStackerErrorText = "Купюра застряла в стекере.";
		public const string stackerFullErrorText = "Купюроприемник заполнен.";
		public const string stackerOpenErrorText = "Открыт стекер купюроприемника.";
		public const string failureErrorText = "Ошибка failure.";
		public const int attemptCount = 3;

		/// <summary>
		/// Codes 0x11 through 0x1B form one contiguous block of eleven values, one per constant,
		/// with no gaps.
		/// </summary>
		public const int enableCode = 0x11;
		public const int acceptingCode = 0x12;
		public const int escrowCode = 0x13;
		public const int stackingCode = 0x14;
		public const int vendValidCode = 0x15;
		public const int stackedCode = 0x16;
		public const int rejectingCode = 0x17;
		public const int returningCode = 0x18;
		public const int holdingCode = 0x19;
		public const int disableCode = 0x1A;
		public const int initializeCode = 0x1B;

		/// <summary>
		/// This is a second contiguous block, 0x40 through 0x49, holding ten codes.
		/// </summary>
		public const int powerUpCode = 0x40;
		public const int powerUpWithBillInAcceptorCode = 0x41;
		public const int powerUpWithBillInStackerCode = 0x42;
		public const int stackerFullCode = 0x43;
		public const int stackerOpenCode = 0x44;
		public const int jamInAcceptorCode = 0x45;
		public const int jamInStackerCode = 0x46;
		public const int pauseCode = 0x47;
		public const int cheatedCode = 0x48;
		public const int failureCode = 0x49;

		/// <summary>
		/// resultOk is zero and every error code runs from -1 to -8, so a sign test separates
		/// success from any failure.
		/// </summary>
		public const int resultOk = 0;
		public const int resultConnectionError = -1;
		public const int resultInaccessiblePortError = -2;
		public const int resultPortTakenError = -3;
		public const int resultPortClosedError = -4;
		public const int resultCrcError = -5;
		public const int resultIncorrectFrameError = -6;
		public const int resultUnknownReplyCode = -7;
		public const int resultUnknownError = -8;

		/// <summary>
		/// The private constructor together with sealed prevents both instantiation and derivation,
		/// so members are reached only as Constants.name.
		/// </summary>
		private Constants()
		{
		}
	}
}
