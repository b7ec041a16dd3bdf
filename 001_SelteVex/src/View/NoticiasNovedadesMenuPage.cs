/*
 * Menu of news sections with three buttons. The general list opens through NavigationService by
 * page key. The other two lists are pushed directly and tracked in MainPageSingleton, so these
 * buttons don't push a second copy while one is still in the stack.
 */
using System;
using System.Linq;
using SelteVex.Services;
using Xamarin.Forms;

namespace SelteVex.View
{
    /// <summary>
    /// Menú de noticias: todas las noticias y novedades, otras noticias y boletines de prensa.
    /// </summary>
    public class NoticiasNovedadesMenuPage : ContentPage
    {
        NavigationService navigationService;

        public NoticiasNovedadesMenuPage()
        {
            navigationService = new NavigationService();
            // The template is looked up by key, so MainPageTemplate must exist in the application
            // resources.
            ControlTemplate = (ControlTemplate)Application.Current.Resources["MainPageTemplate"];
            NavigationPage.SetHasNavigationBar(this, false);

            var todas = new Button { Text = "Noticias y novedades" };
            todas.Clicked += NoticiasNovedades_Clicked;
            var otras = new Button { Text = "Otras noticias" };
            otras.Clicked += OtrasNoticias_Clicked;
            var boletines = new Button { Text = "Boletines de prensa" };
            boletines.Clicked += BoletinesPrensa_Clicked;

            Content = new StackLayout
            {
                Padding = 20,
                Children = { new Label { Text = "Noticias y novedades", TextColor = Color.FromHex("#0F6EB8") }, todas, otras, boletines }
            };
        }

        private async void NoticiasNovedades_Clicked(object sender, EventArgs e)
        {
            // Navigates by page key with a null parameter, through the NavigationService this page
            // created once.
            await navigationService.NavigateParameter("NoticiasNovedadesListaPage", null);
        }

        // Las dos listas se guardan en MainPageSingleton para no abrirlas dos veces; una guardada
        // que ya no está en la pila (se salió sin el botón atrás) se reemplaza.
        private async void OtrasNoticias_Clicked(object sender, EventArgs e)
        {
            var paginas = MainPageSingleton.GetInstance();
            // When the stored page is still in this page's NavigationStack the click does nothing,
            // so repeated taps push no second copy.
            if (paginas._OtrasNoticiasPage == null || !Navigation.NavigationStack.Contains(paginas._OtrasNoticiasPage))
            {
                paginas._OtrasNoticiasPage = new OtrasNoticiasPage();
                await Navigation.PushAsync(paginas._OtrasNoticiasPage);
            }
        }

        private async void BoletinesPrensa_Clicked(object sender, EventArgs e)
        {
            var paginas = MainPageSingleton.GetInstance();
            // Same check for the press release list, using its own slot in MainPageSingleton.
            if (paginas._BoletinesPrensaPage == null || !Navigation.NavigationStack.Contains(paginas._BoletinesPrensaPage))
            {
                paginas._BoletinesPrensaPage = new BoletinesPrensaPage();
                await Navigation.PushAsync(paginas._BoletinesPrensaPage);
            }
        }
    }
}
