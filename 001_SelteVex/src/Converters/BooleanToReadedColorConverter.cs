using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.Converters
{
    /// <summary>
    /// Color del texto de una noticia: azul oscuro sin leer, gris ya leída.
    /// </summary>
    public class BooleanToReadedColorConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool leida && leida ? Color.FromHex("#8A8A8A") : Color.FromHex("#002D64");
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
