using System.Linq;
using Xamarin.Forms;

namespace SelteVex.Behaviors
{
    /// <summary>
    /// Limita el texto del Entry a MaxLength caracteres y, con IsNumeric, deja solo los dígitos.
    /// </summary>
    public class ClearEntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }
        public bool IsNumeric { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            string texto = e.NewTextValue;
            if (string.IsNullOrEmpty(texto))
            {
                return;
            }
            if (IsNumeric)
            {
                texto = new string(texto.Where(c => c >= '0' && c <= '9').ToArray());
            }
            if (MaxLength > 0 && texto.Length > MaxLength)
            {
                texto = texto.Substring(0, MaxLength);
            }
            if (texto != e.NewTextValue)
            {
                ((Entry)sender).Text = texto;
            }
        }
    }
}
