/*
 * Greets the user with App.Nombre and App.Apellidos, stores the switch state as the "OmitirVideo"
 * preference, and swaps the app's root page when Continuar is clicked.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoIntroPage : ContentPage
    {    
        public VideoIntroPage()
        {
            InitializeComponent();
            lbSaludo.Text = App.Nombre + " " + App.Apellidos;
        }

        private void Continuar_Clicked(object sender, EventArgs e)
        {
            // Replacing MainPage rather than pushing leaves no back navigation to this page.
            Application.Current.MainPage = new MiEnergiMasterDetailPage();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Preferences keeps the value across app restarts.
            Preferences.Set("OmitirVideo", e.Value);
        }
    }
}
