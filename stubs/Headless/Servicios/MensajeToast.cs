// Stand-in for SelteVex.Droid.MessageAndroid (IMessage): a toast is printed as TOAST <text>.
using SelteVex.Interfaces;

namespace SelteVex.Headless.Servicios
{
    public class MensajeToast : IMessage
    {
        public void LongAlert(string message)
        {
            HeadlessHost.Current?.Imprimir("TOAST " + message);
        }

        public void ShortAlert(string message)
        {
            HeadlessHost.Current?.Imprimir("TOAST " + message);
        }
    }
}
