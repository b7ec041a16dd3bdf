using System.Linq;
using Xamarin.Forms;

namespace SelteVex.Behaviors
{
    /// <summary>
    /// Limita el texto del Entry a MaxLength caracteres (lo que sobra se corta al escribir) y, con
    /// IsNumeric, solo admite dígitos: un texto con otro carácter vuelve al texto anterior.
    /// </summary>
    public class EntryLengthValidatorBehavior : Behavior<Entry>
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
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            var entry = (Entry)sender;
            if (IsNumeric && !e.NewTextValue.All(char.IsDigit))
            {
                entry.Text = e.OldTextValue;
            }
            else if (MaxLength > 0 && e.NewTextValue.Length > MaxLength)
            {
                entry.Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
