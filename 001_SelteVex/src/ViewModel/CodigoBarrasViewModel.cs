using SelteVex.Model;
using SelteVex.Interfaces;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    public class CodigoBarrasViewModel
    {
        public ImageSource BarcodeImageSource { get; set; }

        /// <summary>
        /// A null codigo throws here. An empty or null cd_CodigoBarras leaves BarcodeImageSource
        /// null.
        /// </summary>
        public CodigoBarrasViewModel(Documento codigo)
        {
            var barcodeService = DependencyService.Get<IBarcodeService>();

            if (!string.IsNullOrEmpty(codigo.cd_CodigoBarras))
            {
                // Each load gets a new stream: a stream handed out once is read and closed.
                BarcodeImageSource = ImageSource.FromStream(() => { return barcodeService.ConvertImageStream(codigo.cd_CodigoBarras, 300, 130); });
            }
        }
    }
}
