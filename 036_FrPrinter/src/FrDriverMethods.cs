/*
 * Collects method names as public string constants, each value spelled exactly like its constant's
 * name, for calling members by name.
 */
using EldeLia;

namespace FrPrinter
{
    /// <summary>
    /// If one of these names goes to ComObject.InvokeMethod, it is resolved only at run time
    /// through Type.InvokeMember, so a typo or a name the created object lacks fails then, thrown
    /// as ComException, and is not caught at compile time.
    /// </summary>
    public class FrDriverMethods
    {
        public const string GetECRStatus = "GetECRStatus";
        public const string GetShortECRStatus = "GetShortECRStatus";
        public const string OpenCheck = "OpenCheck";
        public const string CancelCheck = "CancelCheck";
        public const string CloseCheck = "CloseCheck";
        public const string PrintString = "PrintString";
        public const string PrintStringWithFont = "PrintStringWithFont";
        public const string PrintBarCode = "PrintBarCode";
        public const string PrintBarcodeGraph = "PrintBarcodeGraph";
        public const string Sale = "Sale";
        public const string CutCheck = "CutCheck";
        public const string PrintZReportFromBuffer = "PrintZReportFromBuffer";
        public const string PrintReportWithCleaning = "PrintReportWithCleaning";
        public const string PrintZReportInBuffer = "PrintZReportInBuffer";
        public const string WriteTable = "WriteTable";
        public const string PresenterPush = "PresenterPush";
        public const string OutputReceipt = "OutputReceipt";
        public const string ContinuePrint = "ContinuePrint";
    }
}
