/*
 * Builds a fixed two-entry menu, for payment points and service offices, once in the constructor.
 * A new collection is assigned through the notifying items setter before the entries are added, so
 * the view gets the collection from that notification and the entries from ObservableCollection
 * change events.
 */
using SelteVex.Clases;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SelteVex.ViewModel
{
    public class PuntoPagoYAtencionMenuViewModel : INotifyPropertyChanged
    {
        ObservableCollection<GenericMenuItem> _items;
        public event PropertyChangedEventHandler PropertyChanged;
        public PuntoPagoYAtencionMenuViewModel()
        {
            inicializar();
        }
        private void inicializar()
        {
            items = new ObservableCollection<GenericMenuItem>();
            items.Add(new GenericMenuItem
            {
                texto = "Puntos de pago",
                imagen = "ic_puntos_pago_atencion.png"
            });

            items.Add(new GenericMenuItem
            {
                texto = "Oficinas de atención",
                imagen = "acuacargps.png"
            });
        }
        public ObservableCollection<GenericMenuItem> items
        {
            get { return _items; }
            set
            {
                if (_items != value)
                {
                    _items = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("items"));
            }
        }
    }
}
