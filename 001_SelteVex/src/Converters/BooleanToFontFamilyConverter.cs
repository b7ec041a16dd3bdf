using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.Converters
{
    /// <summary>
    /// Fuente de una noticia según esté leída (leida): la no leída va en la fuente más gruesa.
    /// </summary>
    public class BooleanToFontFamilyConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool leida && leida ? "GothamLight.otf#GothamLight" : "GothamBook2.otf#GothamBook2";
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
