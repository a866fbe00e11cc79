using System.Drawing;

namespace FrPrinter
{
    /// <summary>
    /// Строка с изображением
    /// </summary>
    class ImageLine
    {
        Bitmap bitmap;

        /// <summary>
        /// Keeps a reference to the bitmap passed in, without copying it.
        /// </summary>
        public ImageLine(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }
    }
}
