using System.IO;

namespace SelteVex.Interfaces
{
    public interface IBarcodeService
    {
        Stream ConvertImageStream(string text, int width = 300, int height = 130);
    }
}
