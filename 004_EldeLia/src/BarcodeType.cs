namespace EldeLia
{
    /// <summary>
    /// Symbology of a barcode line: the fiscal printer's kinds and the Windows printer's Code 39 and Code 128 sets.
    /// </summary>
    public enum BarcodeType
    {
        Code39,
        Code128,
        Code128_Automatic,
        Code128_CodeA,
        Code128_CodeB,
        InPrinter,
        PDF417,
        QR
    }
}
