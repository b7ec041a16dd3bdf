using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.Converters
{
    /// <summary>
    /// cd_PuntoPago a su icono: los mismos que el mapa usa para los marcadores ("1" a "8"); otro código,
    /// sin icono.
    /// </summary>
    public class EsPuntoPagoToImagenConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "1": return ImageSource.FromFile("pc_multi_pago_esquina_145.png");
                case "2": return ImageSource.FromFile("pc_gp_centromovil_15corr.png");
                case "3": return ImageSource.FromFile("pc_gp_carrier_15corr.png");
                case "4": return ImageSource.FromFile("pc_gp_bitel_15corr.png");
                case "5": return ImageSource.FromFile("GP_morado_Aineco_2020_png.png");
                case "6": return ImageSource.FromFile("pc_gp_bodega_15corr.png");
                case "7": return ImageSource.FromFile("pc_gp_atencion_15corr.png");
                case "8": return ImageSource.FromFile("GP_mesti_30.png");
                default: return null;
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
