using System.Collections.ObjectModel;
using SelteVex.Model;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Opciones de "Paga tu factura". PagaFacturaMenuPage enruta por el texto: "Mis facturas" abre
    /// ListadoFacturas y cualquier otra el historial de pagos.
    /// </summary>
    public class PagaFacturaMenuViewModel
    {
        public ObservableCollection<ReporteDanoMenuItem> items { get; set; }

        public PagaFacturaMenuViewModel()
        {
            items = new ObservableCollection<ReporteDanoMenuItem>
            {
                new ReporteDanoMenuItem { imagen = "ic_facturas.png", texto = "Mis facturas" },
                new ReporteDanoMenuItem { imagen = "ic_historial.png", texto = "Historial de pagos" }
            };
        }
    }
}
