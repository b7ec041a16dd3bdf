using System;
using System.Linq;
using SelteVex.Services;
using SelteVex.ViewModel;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Clase encargada de la vista que lista las PQRs.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaPQRPage : ContentPage
    {
        public bool _canClose;
        public PQRViewModel vm;
        private MessagingService messageService;
		public ListaPQRPage()
        {
            InitializeComponent();
            vm = new PQRViewModel();
            BindingContext = vm;
            messageService = new MessagingService();            
            // On every platform except iOS the navigation bar is hidden; on iOS it is kept with an
            // empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }
		
		/// <summary>
        /// Evento que abre el formulario de registro de PQR.
        /// </summary>
        /// <param name="sender">Control que genera el evento.</param>
        /// <param name="e">Argumentos por defecto del evento.</param>
		private async void Button_Clicked(object sender, EventArgs e)
        {
            // Without a connection the form is never opened and only the warning is shown.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await messageService.ShowMessage("Conectividad", "Verifique su conexión a internet.");
            }
            else
            {
                await Navigation.PushAsync(new FormularioPQRPage());
            }
        }
		
		/// <summary>
        /// Evento que devuelve a la página anterior.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Starts the pop without awaiting it, so the return value is produced while the page
            // is still on the stack.
            this.ShowExitDialog();
            // Returning true tells the platform the back press is handled, so the default
            // navigation does not also run and cause a double pop.
            return _canClose = true;
        }

        private async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

		protected override void OnDisappearing()
        {
            // Marked closable when it is on top of the stack as it disappears or has just been popped.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }
            base.OnDisappearing();
        }

        private async void ComentariosEditorPopup(object sender, EventArgs e)
        {
            
            string comentario = string.Empty;
            // A null comment opens no popup at all, so the user gets no feedback for an empty
            // field.
            if (vm.PQRConsultada.radicacionPQR.cd_Comentarios != null)
            {
                comentario = vm.PQRConsultada.radicacionPQR.cd_Comentarios.ToString();
                await PopupNavigation.Instance.PushAsync(new ComentariosEditorPopupViewPage("Comentarios",comentario));                
            }
        }

        private async void ComentariosEditorPopupDs(object sender, EventArgs e)
        {
            string comentario = string.Empty;
            if (vm.PQRConsultada.radicacionPQR.ds_Comentarios != null)
            {
                comentario = vm.PQRConsultada.radicacionPQR.ds_Comentarios.ToString();
                await PopupNavigation.Instance.PushAsync(new ComentariosEditorPopupViewPage("Comentarios", comentario));
            }
        }
    }
}
