// Stand-in for the fiscal printer's COM driver (ProgID "Addin.DrvFR"), which FrPrinter calls late-bound
// through its ComObject; there is no COM activation on Mono, so ComObject finds this managed class by
// its ProgID in the assembly of the same name. It answers as an idle fiscal printer with an open
// session (mode 2, submode 0, paper present) and writes every line it is made to print, and every
// check, cut and report, to "FiscalPrinter.output" in the device folder (KIOSK_DEVICES).
// A person at the printer appends to "FiscalPrinter.input": "paper out", "paper low", "paper in",
// or "error <code>" (the driver's result code for every printing command until "error 0").
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using DeviceFiles;

namespace Addin
{
    [ProgId("Addin.DrvFR")]
    public class DrvFR
    {
        private const string Device = "FiscalPrinter";

        private const int Ok = 0;
        private const int OutOfPaper = 107;
        private const int IncorrectMode = 115;

        private const int SessionOpen = 2;
        private const int CheckOpen = 8;

        private readonly DeviceInput input = new DeviceInput(Device);

        private int resultCode;
        private int mode = SessionOpen;
        private bool paper = true;
        private bool lowPaper;
        private int error;
        private int session = 1;
        private int bufferedReports;

        private string stringForPrinting = string.Empty;
        private string barCode = string.Empty;
        private int checkType, fontType, lineNumber, barcodeType;
        private int tableNumber, rowNumber, fieldNumber, valueOfFieldInteger, receiptOutputType;
        private double quantity;
        private decimal price, summ1, summ2;

        public string ECRSoftVersion { get { return "A.4"; } }
        public int ECRBuild { get { return 9968; } }
        public int ResultCode { get { return resultCode; } }
        public string ResultCodeDescription { get { return resultCode == Ok ? "Ошибок нет" : "Ошибка " + resultCode; } }
        public int ECRMode { get { return mode; } }
        /// <summary>0: paper present, 1: no paper.</summary>
        public int ECRAdvancedMode { get { return paper ? 0 : 1; } }
        public bool ReceiptRibbonOpticalSensor { get { return paper && !lowPaper; } }

        public int CheckType { set { checkType = value; } }
        public string StringForPrinting { set { stringForPrinting = value; } }
        public int FontType { set { fontType = value; } }
        public string BarCode { set { barCode = value; } }
        public int LineNumber { set { lineNumber = value; } }
        public int BarcodeType { set { barcodeType = value; } }
        public double Quantity { set { quantity = value; } }
        public decimal Price { set { price = value; } }
        public decimal Summ1 { set { summ1 = value; } }
        public decimal Summ2 { set { summ2 = value; } }
        public int TableNumber { set { tableNumber = value; } }
        public int RowNumber { set { rowNumber = value; } }
        public int FieldNumber { set { fieldNumber = value; } }
        public int ValueOfFieldInteger { set { valueOfFieldInteger = value; } }
        public int ReceiptOutputType { set { receiptOutputType = value; } }

        public void GetECRStatus() { Status(); }
        public void GetShortECRStatus() { Status(); }
        public void WriteTable()
        {
            if (Status())
                DeviceFolder.Write(Device, "WriteTable " + tableNumber + "," + rowNumber + "," + fieldNumber + ": " + valueOfFieldInteger);
        }
        public void PrintZReportInBuffer() { if (Status()) { bufferedReports++; session++; } }

        public void PrintString() { Print("PrintString: " + stringForPrinting); }
        public void PrintStringWithFont() { Print("PrintStringWithFont " + fontType + ": " + stringForPrinting); }
        public void PrintBarCode() { Print("PrintBarCode " + lineNumber + ": " + barCode); }
        public void PrintBarcodeGraph() { Print("PrintBarcodeGraph " + barcodeType + " " + lineNumber + ": " + barCode); }
        public void CutCheck() { Print("CutCheck"); }
        public void PresenterPush() { Print("PresenterPush"); }
        public void OutputReceipt() { Print("OutputReceipt " + receiptOutputType); }
        public void ContinuePrint() { Print("ContinuePrint"); }

        public void OpenCheck()
        {
            if (InMode(SessionOpen) && Print("OpenCheck " + checkType))
                mode = CheckOpen;
        }

        public void Sale()
        {
            if (Print("Sale " + Number(quantity) + " x " + Number(price) + ": " + stringForPrinting))
                mode = CheckOpen;
        }

        public void CloseCheck()
        {
            if (InMode(CheckOpen) && Print("CloseCheck " + Number(summ1) + " " + Number(summ2)))
                mode = SessionOpen;
        }

        public void CancelCheck()
        {
            if (InMode(CheckOpen) && Print("CancelCheck"))
                mode = SessionOpen;
        }

        public void PrintZReportFromBuffer()
        {
            if (Print("PrintZReportFromBuffer " + bufferedReports))
                bufferedReports = 0;
        }

        public void PrintReportWithCleaning()
        {
            if (InMode(SessionOpen) && Print("PrintReportWithCleaning " + session))
                session++;
        }

        /// <summary>Takes what the person did at the printer; the result of a command that prints nothing.</summary>
        private bool Status()
        {
            foreach (string line in input.ReadNew())
            {
                string[] words = line.ToLowerInvariant().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                    continue;
                if (words[0] == "paper")
                {
                    paper = words[1] != "out";
                    lowPaper = words[1] == "low";
                }
                else if (words[0] == "error")
                {
                    int.TryParse(words[1], out error);
                }
            }
            resultCode = Ok;
            return true;
        }

        /// <summary>Prints one line unless there is no paper or an error stands.</summary>
        private bool Print(string line)
        {
            Status();
            resultCode = error != Ok ? error : paper ? Ok : OutOfPaper;
            if (resultCode == Ok)
                DeviceFolder.Write(Device, line);
            return resultCode == Ok;
        }

        private bool InMode(int expected)
        {
            Status();
            if (mode != expected)
                resultCode = IncorrectMode;
            return resultCode == Ok;
        }

        private static string Number(decimal value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }
        private static string Number(double value) { return value.ToString(CultureInfo.InvariantCulture); }
    }
}
