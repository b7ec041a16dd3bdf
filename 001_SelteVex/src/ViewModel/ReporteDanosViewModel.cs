using System.Collections.ObjectModel;
using SelteVex.Model;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Opciones del menú de reporte de daños; la página las distingue por su texto.
    /// </summary>
    public class ReporteDanosViewModel
    {
        public ObservableCollection<ReporteDanoMenuItem> items { get; set; }

        public ReporteDanosViewModel()
        {
            items = new ObservableCollection<ReporteDanoMenuItem>
            {
                new ReporteDanoMenuItem { imagen = "ic_danos", texto = "Reporte de daños" },
                new ReporteDanoMenuItem { imagen = "ic_nic", texto = "Reporte por póliza o dirección" },
                new ReporteDanoMenuItem { imagen = "listaVerifi50.png", texto = "Mis reportes" }
            };
        }
    }
}
