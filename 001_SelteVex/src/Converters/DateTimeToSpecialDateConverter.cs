using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// Fecha de un mensaje: la hora si es de hoy, "Ayer", o el día con el mes abreviado.
    /// </summary>
    public class DateTimeToSpecialDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime fecha))
            {
                return string.Empty;
            }

            var espanol = new CultureInfo("es-CO");
            if (fecha.Date == DateTime.Today)
            {
                return fecha.ToString("h:mm tt", espanol);
            }
            if (fecha.Date == DateTime.Today.AddDays(-1))
            {
                return "Ayer";
            }
            return fecha.ToString(fecha.Year == DateTime.Today.Year ? "d MMM" : "d MMM yyyy", espanol);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
