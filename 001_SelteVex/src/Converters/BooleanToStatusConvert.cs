using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// ind_resuelto de un reporte de daño al texto del estado: "Resuelto" o "No resuelto" (los
    /// mismos textos del filtro de Mis reportes).
    /// </summary>
    public class BooleanToStatusConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool resuelto && resuelto ? "Resuelto" : "No resuelto";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
