using System;
using System.Collections.ObjectModel;
using SelteVex.Clases;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Filtros del mapa de oficinas: un interruptor por tipo de la lista Items del view model (las
    /// oficinas, cd_PuntoPago "7"); "Buscar" redibuja el mapa y vuelve a él.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosAtencionFiltrarPage : ContentPage
    {
        private PuntosAtencionViewModel vm;

        public PuntosAtencionFiltrarPage(object page, object viewmodel)
        {
            InitializeComponent();
            vm = viewmodel as PuntosAtencionViewModel;
            BindingContext = vm;

            if (Device.RuntimePlatform != Device.iOS)
                NavigationPage.SetHasNavigationBar(this, false);
            else
                Title = string.Empty;
        }

        private async void Filtrar(object sender, EventArgs e)
        {
            if (vm.ListaCoordenadas != null)
            {
                foreach (var item in vm.Items)
                    vm.RedrawPinsOnMap(vm.CurrentMapa, "7", item.Seleccionado);
            }
            await Navigation.PopAsync();
        }

        private void LimpiarFiltros(object sender, EventArgs e)
        {
            foreach (var item in vm.Items)
                item.Seleccionado = true;
            vm.Items = new ObservableCollection<GenericMenuItem>(vm.Items);
        }
    }
}
