/*
 * Builds the three PQR menu options, each with a display text and an icon; they are set once in
 * the constructor and notified under the name "items".
 */
using SelteVex.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Opciones del menú de PQR. PQRMenuPage compara el texto de cada una para saber qué abrir.
    /// </summary>
    public class PQRMenuViewModel : INotifyPropertyChanged
    {
        ObservableCollection<ReporteDanoMenuItem> _items;
        public event PropertyChangedEventHandler PropertyChanged;

        public PQRMenuViewModel()
        {
            // Assigned through the property, so the notification fires before any view has
            // subscribed. The texts here must stay identical to the ones PQRMenuPage compares.
            items = new ObservableCollection<ReporteDanoMenuItem>
            {
                new ReporteDanoMenuItem { texto = "Radicación de PQR", imagen = "ic_pqr.png" },
                new ReporteDanoMenuItem { texto = "Consulta de PQR", imagen = "ic_pqr.png" },
                new ReporteDanoMenuItem { texto = "PQR en la aplicación", imagen = "ic_pqr.png" }
            };
        }

        public ObservableCollection<ReporteDanoMenuItem> items
        {
            get { return _items; }
            set
            {
                _items = value;
                // The literal "items" must match the property's lowercase name for bindings to
                // refresh.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("items"));
            }
        }
    }
}
