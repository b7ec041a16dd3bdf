/*
 * Builds the master-detail shell. The master is a list over MainViewModel's MenuFrontal, where
 * tapping a title runs that item's own NavigateCommand, and the detail is a NavigationPage over
 * MiEnergiMasterDetailPageDetail.
 */
using SelteVex.ViewModel;
using Xamarin.Forms;

namespace SelteVex.View
{
    /// <summary>
    /// Menú principal: el maestro es el menú hamburguesa y el detalle la navegación sobre
    /// MiEnergiMasterDetailPageDetail.
    /// </summary>
    public class MiEnergiMasterDetailPage : MasterDetailPage
    {
        public MiEnergiMasterDetailPage()
        {
            var menu = new ListView
            {
                ItemsSource = MainViewModel.GetInstance().MenuFrontal,
                ItemTemplate = new DataTemplate(() =>
                {
                    var titulo = new Label();
                    titulo.SetBinding(Label.TextProperty, "Title");
                    var tap = new TapGestureRecognizer();
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
                    titulo.GestureRecognizers.Add(tap);
                    return new ViewCell { View = titulo };
                })
            };
            Master = new ContentPage { Title = "Menú", Content = menu };
            // The same NavigationPage is stored in App.Navigator and shown as Detail, and
            // App.Master is then set to this page.
            App.Navigator = new NavigationPage(new MiEnergiMasterDetailPageDetail());
            Detail = App.Navigator;
            App.Master = this;
        }
    }
}
