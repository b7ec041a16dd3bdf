using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Label que muestra un fragmento HTML (Html). El texto visible es ese HTML sin etiquetas: los
    /// saltos (br, p, div, li) quedan como saltos de línea y las entidades se decodifican.
    /// HexColor ("#RRGGBB") da el color del texto.
    /// </summary>
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty HtmlProperty =
            BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlLabel), null,
                propertyChanged: (b, o, n) => ((HtmlLabel)b).Text = ATextoPlano((string)n));

        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public static readonly BindableProperty HexColorProperty =
            BindableProperty.Create(nameof(HexColor), typeof(string), typeof(HtmlLabel), null,
                propertyChanged: (b, o, n) =>
                {
                    if (!string.IsNullOrEmpty((string)n))
                    {
                        ((HtmlLabel)b).TextColor = Color.FromHex((string)n);
                    }
                });

        public string HexColor
        {
            get { return (string)GetValue(HexColorProperty); }
            set { SetValue(HexColorProperty, value); }
        }

        private static string ATextoPlano(string html)
        {
            if (html == null)
            {
                return null;
            }
            string texto = Regex.Replace(html, @"<\s*(br|/p|/div|/li|/h\d)\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, "<[^>]*>", string.Empty);
            texto = WebUtility.HtmlDecode(texto);
            texto = Regex.Replace(texto, @"[ \t\r\f\v]+", " ");
            texto = Regex.Replace(texto, @" ?\n ?", "\n");
            texto = Regex.Replace(texto, @"\n{3,}", "\n\n");
            return texto.Trim();
        }
    }
}
