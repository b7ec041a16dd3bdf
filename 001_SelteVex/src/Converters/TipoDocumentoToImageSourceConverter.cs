/*
 * Maps a document type code from a Xamarin.Forms binding to an image by choosing a Base64 string
 * from Base64StringImages and decoding it into a stream-backed ImageSource.
 */
using SelteVex.Clases;
using System;
using System.Globalization;
using Xamarin.Forms;


namespace SelteVex.Converters
{
    /// <summary>
    /// Convertor de valor a Imagen
    /// </summary>
    public class TipoDocumentoToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string StringBase64 = "";

            // The cast throws if the bound value isn't a string; null passes the cast and has its
            // own case.
            switch ((string)value)
            {
                case "FA":
                    StringBase64 = Base64StringImages.FacturaCorriente;
                    break;
                case "FAA":
                    StringBase64 = Base64StringImages.FacturaCorriente;
                    break;
                case "CAF":
                    StringBase64 = Base64StringImages.CuentaAgrupada;
                    break;
                // A missing code shows the same image as "CAF".
                case null:
                    StringBase64 = Base64StringImages.CuentaAgrupada;
                    break;
                case "REFA":
                    StringBase64 = Base64StringImages.ReciboDeCaja;
                    break;
                case "MORA":
                    StringBase64 = Base64StringImages.Mora;
                    break;
            }

            // The lambda decodes only when the image opens its stream, building a fresh
            // MemoryStream each time.
            return ImageSource.FromStream(() => new System.IO.MemoryStream(System.Convert.FromBase64String(StringBase64)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must stay one-way.
            throw new NotImplementedException();
        }
    }
}
