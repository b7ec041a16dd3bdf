using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// Verdadero solo para la entrada de noticias del menú, la que lleva el contador de no leídas.
    /// </summary>
    public class LabelNoticiasToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string titulo && titulo.IndexOf("Noticias", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
