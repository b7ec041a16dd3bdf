using Xamarin.Forms;

namespace SelteVex.Behaviors
{
    /// <summary>
    /// Limita el texto del Editor a MaxLength caracteres: lo que sobra se corta al escribir.
    /// </summary>
    public class EditorLengthValidatorBehavior : Behavior<Editor>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (MaxLength > 0 && e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                ((Editor)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
