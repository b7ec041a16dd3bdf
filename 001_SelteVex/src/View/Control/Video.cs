using Xamarin.Forms;

namespace SelteVex.View.Control
{
    /// <summary>
    /// Video de fondo: Source es el nombre del archivo entre los recursos de la app y Loop lo repite
    /// al terminar. Lo reproduce el renderer de la plataforma.
    /// </summary>
    public class Video : Xamarin.Forms.View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(Video), null);

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(Video), false);

        public bool Loop
        {
            get { return (bool)GetValue(LoopProperty); }
            set { SetValue(LoopProperty, value); }
        }
    }
}
