using SelteVex.Tools;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Estado de PagosPage: IsRunning muestra la carga mientras se abre el portal de pagos.
    /// </summary>
    public class PagosViewModel : BaseViewModel
    {
        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { this.SetValue(ref _IsRunning, value); }
        }

        /// <summary>
        /// Deja la carga en el valor dado (false la apaga cuando el navegador ya cargó).
        /// </summary>
        public void Apagar(bool estado)
        {
            IsRunning = estado;
        }
    }
}
