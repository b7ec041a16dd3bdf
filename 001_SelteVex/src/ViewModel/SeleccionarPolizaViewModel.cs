using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelteVex.Model;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Pólizas favoritas del usuario para filtrar el listado de facturas, marcadas las del filtro
    /// actual (App.Polizas: "Todas" o "nic1,nic2").
    /// </summary>
    public class SeleccionarPolizaViewModel
    {
        public ObservableCollection<ResponseFavorites2> Polizas { get; set; }

        /// <summary>
        /// Todas las pólizas; la búsqueda de la página llena Polizas con las que coinciden.
        /// </summary>
        public IEnumerable<ResponseFavorites2> PolizasParaFiltar { get; set; }

        public SeleccionarPolizaViewModel()
        {
            if (App.ListaFavoritos == null)
            {
                App.ListaFavoritos = new ObservableCollection<ResponseFavorites>();
            }
            var seleccionadas = (App.Polizas ?? string.Empty).Split(',');
            Polizas = new ObservableCollection<ResponseFavorites2>(App.ListaFavoritos.Select(f => new ResponseFavorites2
            {
                Nic = f.Nic,
                Alias = f.Alias,
                amt_ValorDeuda = f.amt_ValorDeuda,
                Seleccionado = App.Polizas == "Todas" || seleccionadas.Contains(f.Nic)
            }));
            PolizasParaFiltar = Polizas.ToList();
        }

        /// <summary>
        /// Marca o desmarca todas las pólizas mostradas y las vuelve a poner en la lista para que
        /// sus switches se redibujen.
        /// </summary>
        public void SeleccionarTodoOnOff(bool seleccionar)
        {
            var polizas = Polizas.ToList();
            Polizas.Clear();
            foreach (var poliza in polizas)
            {
                poliza.Seleccionado = seleccionar;
                Polizas.Add(poliza);
            }
        }
    }
}
