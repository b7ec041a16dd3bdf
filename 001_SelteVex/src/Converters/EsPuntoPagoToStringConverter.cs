using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.Converters
{
    /// <summary>
    /// cd_PuntoPago al tipo de punto que se muestra bajo su nombre: "1" a "6" las redes de pago, "7" las
    /// oficinas de atención y "8" las oficinas que también reciben pagos.
    /// </summary>
    public class EsPuntoPagoToStringConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "1": return "Punto de pago Supergiros";
                case "2": return "Punto de pago Efecty";
                case "3": return "Punto de pago Baloto";
                case "4": return "Punto de pago Bancolombia";
                case "5": return "Punto de pago Todopago";
                case "6": return "Punto de pago Davivienda";
                case "7": return "Oficina de atención";
                case "8": return "Oficina de atención y punto de pago";
                default: return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
