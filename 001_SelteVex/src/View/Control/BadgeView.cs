/*
 * Small rounded badge: a Frame holds a white, centered Label, and their text and background follow
 * the bindable Text and BadgeColor properties through their change callbacks.
 */
using Xamarin.Forms;

namespace SelteVex.View.Control
{
    /// <summary>
    /// Círculo de color con un número (el contador de noticias sin leer del menú).
    /// </summary>
    public class BadgeView : ContentView
    {
        /// <summary>
        /// The callback copies each new value into the label. It does not run for the empty
        /// default, so the label starts blank until Text is set.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), string.Empty,
                propertyChanged: (b, viejo, nuevo) => ((BadgeView)b).etiqueta.Text = (string)nuevo);

        public static readonly BindableProperty BadgeColorProperty =
            BindableProperty.Create(nameof(BadgeColor), typeof(Color), typeof(BadgeView), Color.Red,
                propertyChanged: (b, viejo, nuevo) => ((BadgeView)b).fondo.BackgroundColor = (Color)nuevo);

        readonly Label etiqueta;
        readonly Frame fondo;

        public BadgeView()
        {
            // Both controls are created in the constructor, before any property set can reach the
            // callbacks that dereference them.
            etiqueta = new Label
            {
                TextColor = Color.White,
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // BackgroundColor reads BadgeColor here because the change callback does not fire for
            // the Red default. A height of 18 with a corner radius of 9 gives fully round ends.
            fondo = new Frame
            {
                Padding = new Thickness(4, 1),
                CornerRadius = 9,
                HasShadow = false,
                MinimumWidthRequest = 18,
                HeightRequest = 18,
                BackgroundColor = BadgeColor,
                Content = etiqueta
            };
            Content = fondo;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color BadgeColor
        {
            get { return (Color)GetValue(BadgeColorProperty); }
            set { SetValue(BadgeColorProperty, value); }
        }
    }
}
