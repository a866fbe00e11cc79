/*
 * Provides property name strings as public constants, each value spelled exactly like its
 * constant's name, so code can refer to them without typing literal text.
 */
using EldeLia;


namespace FrPrinter
{
	public class FrDriverProperties
	{
		/// <summary>
		/// Because these are public constants, their strings are copied into other assemblies when
		/// those are built, so changing one means rebuilding those assemblies.
		/// </summary>
		public const string ECRSoftVersion = "ECRSoftVersion";
		public const string ECRBuild = "ECRBuild";
		public const string ResultCode = "ResultCode";
		public const string ResultCodeDescription = "ResultCodeDescription";
		public const string ECRMode = "ECRMode";
		public const string ECRAdvancedMode = "ECRAdvancedMode";
		public const string CheckType = "CheckType";
		public const string StringForPrinting = "StringForPrinting";
		public const string FontType ="FontType";
		public const string BarCode = "BarCode";
		public const string LineNumber = "LineNumber";
		public const string BarcodeType = "BarcodeType";
		public const string Quantity = "Quantity";
		public const string Price = "Price";
		public const string Summ1 = "Summ1";
		public const string Summ2 = "Summ2";
		public const string TableNumber = "TableNumber";
		public const string RowNumber = "RowNumber";
		public const string FieldNumber = "FieldNumber";
		public const string ValueOfFieldInteger = "ValueOfFieldInteger";
		public const string ReceiptOutputType = "ReceiptOutputType";
		public const string ReceiptRibbonOpticalSensor = "ReceiptRibbonOpticalSensor";

	}
}
