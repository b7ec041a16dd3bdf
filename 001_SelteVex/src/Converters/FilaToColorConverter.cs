using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// Fila (posición de la factura en la página) al fondo de la fila: gris en las impares, blanco
    /// en las pares, para alternar las filas del listado.
    /// </summary>
    public class FilaToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int fila && fila % 2 == 1 ? Color.FromHex("#E5E5E5") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
