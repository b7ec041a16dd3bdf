/*
 * Popup page code-behind that binds its XAML to a TusDatosViewModel passed in by the caller, so
 * edits made in the popup go to that same view model.
 */
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditFavorite2Page : Rg.Plugins.Popup.Pages.PopupPage
    {
        TusDatosViewModel _tusDatosVM;
        /// <summary>
        /// This constructor stores no view model and sets no BindingContext.
        /// </summary>
        public EditFavorite2Page()
        {
            InitializeComponent();
        }

        public EditFavorite2Page(TusDatosViewModel tusDatosViewModel)
        {
            InitializeComponent();
                       
            _tusDatosVM = tusDatosViewModel;
            this.BindingContext = _tusDatosVM;
        }
    }
}
