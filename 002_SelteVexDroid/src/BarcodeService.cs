/*
 * Renders a string as a CODE_128 barcode bitmap, 300 by 130 pixels unless sizes are given, and
 * returns it as PNG bytes in a memory stream. The assembly attribute registers the class with the
 * Xamarin.Forms DependencyService for IBarcodeService callers.
 */
using SelteVex.Droid;
using ZXing;
using static Android.Media.CamcorderProfile;
using Android.Graphics;
using SelteVex.Interfaces;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(SelteVex.Droid.BarcodeService))]
namespace SelteVex.Droid
{
    public class BarcodeService : IBarcodeService
    {
        public Stream ConvertImageStream(string text, int width = 300, int height = 130)
        {
            ZXing.Mobile.BarcodeWriter barcodeWriter = new ZXing.Mobile.BarcodeWriter();
            barcodeWriter.Format = BarcodeFormat.CODE_128;
            barcodeWriter.Options = new ZXing.Common.EncodingOptions
            {
                Width = width,
                Height = height
            };
            barcodeWriter.Renderer = new ZXing.Mobile.BitmapRenderer();
            var imageBitmap = barcodeWriter.Write(text);

            MemoryStream stream = new MemoryStream();
            imageBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            // Compress leaves the position at the end of the written bytes, so rewinding lets the
            // caller read the image from its start.
            stream.Position = 0;
            return stream;
        }
    }
}
