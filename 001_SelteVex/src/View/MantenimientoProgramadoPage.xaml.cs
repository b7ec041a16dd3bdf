/*
 * Shows maintenance records on a map, with a search box, a results dropdown and a sliding list
 * panel. The view model receives MainMap when it is built and serves as the binding context. The
 * search handlers filter its ListMantenimiento by sector text, and tapping a record centres the
 * map on that record's coordinates. A tap on the label moves the panel between half height and a
 * collapsed position where only LabelLista shows.
 */
using System;
using System.Globalization;
using System.Linq;
using SelteVex.Model;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MantenimientoProgramadoPage : ContentPage
    {
        MantenimientoProgramadoViewModel MttoProgVM;
        public Position PosicionActual;
        public MantenimientoProgramadoPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because MainMap is created from the XAML
            // there.
            MttoProgVM = new MantenimientoProgramadoViewModel(MainMap);
            BindingContext = MttoProgVM;
            // Outside iOS the navigation bar is hidden, while on iOS it stays with an empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);

            }
            else
            {
                Title = "";
            }
        }
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the text restores the full list as the source but hides the dropdown until
            // something is typed.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ListaDireccionesBusqueda.ItemsSource = MttoProgVM.ListMantenimiento;
                this.ListaDireccionesBusqueda.IsVisible = false;
            }
            else
            {

                // This is a case-insensitive substring match on sectores, so typing "nor" matches
                // "Norte".
                ListaDireccionesBusqueda.ItemsSource = from x in MttoProgVM.ListMantenimiento where x.sectores.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0 select x;
                

                // The same filter is counted here, and zero matches hide the dropdown instead of
                // showing an empty list.
                int can = (from x in MttoProgVM.ListMantenimiento where x.sectores.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0 select x).ToList().Count();
                if (can == 0)
                {
                    this.ListaDireccionesBusqueda.IsVisible = false;
                }
                else
                {
                    this.ListaDireccionesBusqueda.IsVisible = true;
                }


            }

        }
        async void Handle_Tapped(object sender, EventArgs e)
        {

            // A panel at or above the midpoint counts as open. For example, with Main.Height 800
            // and a 40-high label, the panel sits at 400 when open and at 760 when collapsed, and
            // each move takes 250 ms.
            if (PanelList.TranslationY <= Main.Height / 2)
            {

                LabelLista.Text = "Mostrar lista";
                await PanelList.TranslateTo(0, Main.Height - LabelLista.Height, (uint)250, Easing.SinIn);

            }
            else
            {

                LabelLista.Text = "Ocultar lista";
                await PanelList.TranslateTo(0, Main.Height / 2, (uint)250, Easing.SinInOut);

            }
        }
        private void ListaDireccionesBusqueda_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            var Direccion = (MantenimientoResponse)e.Item;

            this.ListaDireccionesBusqueda.IsVisible = false;
            // Coordinates arrive as strings and are parsed with the invariant culture, so "." is
            // the decimal separator whatever the device locale. A non-numeric value throws
            // FormatException. The map then shows a 500 m radius around the point.
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(double.Parse(Direccion.latitud, CultureInfo.InvariantCulture), double.Parse(Direccion.longitud, CultureInfo.InvariantCulture)), Distance.FromMeters(500)));

        }
        private void ListaDirecciones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var Direccion = (MantenimientoResponse)e.Item;
            double latitud = double.Parse(Direccion.latitud, CultureInfo.InvariantCulture), longitud = double.Parse(Direccion.longitud, CultureInfo.InvariantCulture);
           
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(double.Parse(Direccion.latitud, CultureInfo.InvariantCulture), double.Parse(Direccion.longitud, CultureInfo.InvariantCulture)), Distance.FromMeters(500)));


        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells the platform the back press is handled, since the page pops
            // itself.
            if (App.ContadorMenuHamburguesa > 1)
            {
                ShowExitDialog();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
        async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }



        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first OnAppearing comes before the first layout, while main.Height is still -1:
            // the panel gets its starting place once the page has its size.
            if (PanelList.TranslationY <= 0)
                PanelList.TranslationY = main.Height - LabelLista.Height;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
                // This resets the panel to its collapsed position each time the page reappears.
                PanelList.TranslationY = main.Height - LabelLista.Height;
      
        }
       

    }
}
