using System.Drawing;

namespace EldeLia
{
    /// <summary>
    /// The lines of a check, filled before it is handed to IPrinter.Print.
    /// </summary>
    public interface ICheck
    {
        void AddTextLine(string text, Font font);
        void AddFeedLine();
        void AddFeedLine(int height);
        void AddBarcodeLine(string text, BarcodeType type, int height);
        void AddSale(SaleInformation sale);
        void AddImageLine(Bitmap bitmap);
    }
}
