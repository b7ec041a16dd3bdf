using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.Converters
{
    /// <summary>
    /// Bytes de un archivo adjunto (la miniatura del listado de adjuntos) a ImageSource; sin bytes,
    /// sin imagen. Se usa como extensión de marcado: {Converters:ByteArrayToImageSourceConverter}.
    /// </summary>
    public class ByteArrayToImageSourceConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bytes = value as byte[];
            if (bytes == null || bytes.Length == 0)
                return null;

            return ImageSource.FromStream(() => new MemoryStream(bytes));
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
