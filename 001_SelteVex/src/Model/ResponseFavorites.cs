/*
 * Favorite entry that notifies bound views through ObservableObject, but only for Alias.
 */
using GalaSoft.MvvmLight;
using Xamarin.Forms;

namespace SelteVex.Model
{
    public class ResponseFavorites : ObservableObject
    {        
        private string _Alias;
        /// <summary>
        /// Set raises PropertyChanged only when the new value differs. The other properties are
        /// plain auto-properties, so changing them does not refresh bindings.
        /// </summary>
        public string Alias { get => _Alias; set => Set(() => Alias, ref _Alias, value); }

        public string Nic { get; set; }
        public string Circuito { get; set; }
        public string CiudadBarrio { get; set; }
        public string Direccion { get; set; }
        public bool Seleccionado { get; set; }
        public decimal amt_ValorDeuda { get; set; }
        public string cd_PolizaAs400 { get; set; }
    }
 
}
