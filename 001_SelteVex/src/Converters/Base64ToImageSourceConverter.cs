using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace SelteVex.Converters
{
    /// <summary>
    /// Imagen en base64 (la del consejo de ahorro) a ImageSource; vacía, sin imagen.
    /// </summary>
    public class Base64ToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var base64 = value as string;
            if (string.IsNullOrEmpty(base64))
                return null;

            var bytes = System.Convert.FromBase64String(base64);
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
