using System;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace R_6
{
    public enum code_options { none }

    /// <summary>
    /// Draws text as Code 128 bars; empty text, or text that Code 128 cannot hold, gives a blank image.
    /// </summary>
    public static class Barcode
    {
        public static Bitmap DrawBarcode(string text, code_options options, Color barColor)
        {
            if (string.IsNullOrEmpty(text)) return new Bitmap(1, 1);
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Height = 80, Margin = 0, PureBarcode = true },
                Renderer = new BitmapRenderer { Foreground = barColor }
            };
            try
            {
                return writer.Write(text);
            }
            catch (ArgumentException)
            {
                return new Bitmap(1, 1);
            }
        }
    }
}
