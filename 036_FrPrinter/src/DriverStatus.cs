/*
 * Names numeric result codes as enums; casting an integer outside the listed values still succeeds
 * but gives a value without a name.
 */
using EldeLia;

namespace FrPrinter
{
	internal enum DriverResultCode
	{
		BufferOverflow = 75, 
		CommandParameteError = 51, 
		Ok = 0,
		NoConnection = -1,
		DriverCommandNotSupported = -12,
		FrCommandNotSupported = 55, 
		SessionExpired = 78,
		PrintingPreviousCommand = 80,
		OutOfPaper = 107, 
		CutterError = 113,
		IncorrectMode = 115,
		IncorrectSubMode = 114
	}

	internal enum OperationResult
	{
		Ok = 0,
		NoPaper = 1,
		LowPaper = 2,
		Error = 3
	}
}
