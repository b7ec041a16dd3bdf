/*
 * Popup page that greets the user by App.Nombre and removes itself from the popup stack when the
 * close handler fires.
 */
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpCambioPoliza : PopupPage
    {
        MessagingService messagingService;
        TusDatosViewModel tusDatos = TusDatosViewModel.GetInstance();
        public PopUpCambioPoliza()
        {
            // Must run before txtuser is touched, because that control is created from the XAML
            // here.
            InitializeComponent();
            messagingService = new MessagingService();
            // A null App.Nombre still yields "Hola ", since C# string concatenation treats null as
            // empty.
            txtuser.Text = "Hola " + App.Nombre;
        }

        public async void ClosePopupAdd(object sender, EventArgs e)
        {
            // Pops the topmost popup with animation.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }

}
