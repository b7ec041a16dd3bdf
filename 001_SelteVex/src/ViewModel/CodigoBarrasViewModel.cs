using SelteVex.Model;
using SelteVex.Interfaces;
using System.IO;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    public class CodigoBarrasViewModel
    {
        public ImageSource BarcodeImageSource { get; set; }

        public CodigoBarrasViewModel(Documento codigo)
        {
            var barcodeService = DependencyService.Get<IBarcodeService>();

            if (!string.IsNullOrEmpty(codigo.cd_CodigoBarras))
            {
                Stream stream = barcodeService.ConvertImageStream(codigo.cd_CodigoBarras, 300, 130);
                BarcodeImageSource = ImageSource.FromStream(() => { return stream; });
            }
        }
    }
}
