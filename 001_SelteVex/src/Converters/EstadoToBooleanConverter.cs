using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// cd_EstadosPagoDocumento a verdadero solo para "2" (por pagar): solo esos documentos se
    /// seleccionan y se pagan.
    /// </summary>
    public class EstadoToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as string == "2";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
