using System.ComponentModel;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Estado de la página del banco: IsRunning muestra la carga mientras se confirma el pago.
    /// </summary>
    public class BancoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isRun;
        public bool IsRunning
        {
            get { return isRun; }
            set
            {
                if (isRun != value)
                {
                    isRun = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsRunning"));
                }
            }
        }
    }
}
