// Stand-in for SelteVex.Droid.BarcodeService (IBarcodeService): the text as a CODE_128 barcode, drawn
// by ZXing.Net and returned as a PNG stream positioned at the start.
using System.IO;
using SelteVex.Interfaces;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace SelteVex.Headless.Servicios
{
    public class BarcodeService : IBarcodeService
    {
        public Stream ConvertImageStream(string text, int width = 300, int height = 130)
        {
            var escritor = new BarcodeWriterPixelData
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = width, Height = height },
            };
            PixelData pixeles = escritor.Write(text);
            var stream = new MemoryStream();
            Png.Escribir(stream, pixeles.Width, pixeles.Height, pixeles.Pixels);
            stream.Position = 0;
            return stream;
        }
    }
}
