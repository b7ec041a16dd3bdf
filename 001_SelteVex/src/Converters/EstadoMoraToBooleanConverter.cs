using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// cd_TipoDocumento a visible: un documento de mora ("MORA") no tiene PDF.
    /// </summary>
    public class EstadoMoraToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as string != "MORA";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
