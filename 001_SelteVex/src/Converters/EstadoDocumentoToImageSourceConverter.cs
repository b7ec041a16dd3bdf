using SelteVex.Clases;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// cd_EstadosPagoDocumento al icono de su estado (los de las convenciones del listado): "1"
    /// pagado, "2" por pagar, "3" no pagable, "4" pago en proceso, "5" pago bloqueado; otro código,
    /// cupón de pago.
    /// </summary>
    public class EstadoDocumentoToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string StringBase64;
            switch (value as string)
            {
                case "1":
                    StringBase64 = Base64StringImages.DocumentoPagado;
                    break;
                case "2":
                    StringBase64 = Base64StringImages.DocumentoPorPagar;
                    break;
                case "3":
                    StringBase64 = Base64StringImages.DocumentoNoPagable;
                    break;
                case "4":
                    StringBase64 = Base64StringImages.PagoEnProceso;
                    break;
                case "5":
                    StringBase64 = Base64StringImages.PagoBloqueado;
                    break;
                default:
                    StringBase64 = Base64StringImages.CuponDePago;
                    break;
            }
            return ImageSource.FromStream(() => new System.IO.MemoryStream(System.Convert.FromBase64String(StringBase64)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
