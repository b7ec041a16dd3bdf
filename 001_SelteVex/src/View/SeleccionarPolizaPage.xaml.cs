/*
 * Popup where the user picks which policies (Nic with optional alias) filter the invoice list of a
 * parent ListadoFacturasViewModel. The view model's Polizas collection backs the list, and the
 * search bar rebuilds it from PolizasParaFiltar. todasSwitch selects or clears rows through
 * SeleccionarTodoOnOff. On accept, the selected Nics are joined into App.Polizas and a display
 * label is built in polizasStr. App.ListaFavoritos2 is rebuilt against App.ListaFavoritos, then
 * the parent is refreshed and the popup closes; OnDisappearing writes polizasStr back to the
 * parent and to App.PolizasStr.
 */
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelteVex.View
{
    public partial class SeleccionarPolizaPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        SeleccionarPolizaViewModel SeleccionarPolizaVM;
        MessagingService messagingService;
        ListadoFacturasViewModel LFVMPadre;
        /// <summary>
        /// Display label of the chosen policies, e.g. "(Casa),(123)". It is seeded from the parent
        /// here and written back in OnDisappearing.
        /// </summary>
        string polizasStr = string.Empty;

        public SeleccionarPolizaPage(ListadoFacturasViewModel LFVM)
        {
            InitializeComponent();

            SeleccionarPolizaVM = new SeleccionarPolizaViewModel();
            messagingService = new MessagingService();
            LFVMPadre = LFVM;

            BindingContext = SeleccionarPolizaVM;
            polizasStr = LFVMPadre.PolizasStr;

            // When every listed policy is already selected, the all switch starts on. With an
            // empty list both counts are 0, so it is turned on as well.
            int todas_polizas = SeleccionarPolizaVM.Polizas.Count;
            int selecionados = SeleccionarPolizaVM.Polizas.Where(x => x.Seleccionado).Count();
            if (todas_polizas == selecionados)
            {
                todasSwitch.IsToggled = true;
            }              
        }

        /// <summary>
        /// Aqui se llena la lista cuya informacion se mira en el listado de facturas
        /// </summary>
        private async void Aceptar(object sender, EventArgs e)
        {
            // Collects the selected Nics joined by commas, e.g. "123,456", and is stored in
            // App.Polizas.
            string foo = string.Empty;
            // An alias containing this text, compared in lower case, counts as no alias, and the
            // Nic is shown in the label instead.
            string sinAlias = "SIN ALIAS";
            int cantidad = SeleccionarPolizaVM.Polizas.Where(f => f.Seleccionado).Count();
            //para que este switch este visible se tienen que mostrar la cantidad de polizas
            //si no hay polizas para desplegar se desactiva
            if (todasSwitch.IsVisible == false)
            {
                await messagingService.ShowMessage("", "No hay registros para mostrar.");
                return;
            }
            //seleccionar todas las polizas
            if (todasSwitch.IsToggled == true)
            {
                App.ListaFavoritos2.Clear();
                bool todasPolizasCargadas = false;
                bool primera = true;
                // If the number of stored favorites equals the number of selected rows, the filter
                // means every policy. App.Polizas becomes "Todas" and ListaFavoritos2 is assigned
                // the view model's own Polizas collection itself.
                int antes = App.ListaFavoritos.Count;
                int despues = SeleccionarPolizaVM.Polizas.Where(p => p.Seleccionado == true).Count();
                if (antes == despues)
                {
                    foo = "Todas";
                    polizasStr = "(Todas)";
                    App.ListaFavoritos2.Clear();
                    App.ListaFavoritos2 = SeleccionarPolizaVM.Polizas;//En este punto se llenan todas las polizas
                }
                else
                {
                    // Otherwise the list is rebuilt in App.ListaFavoritos order. Each favorite is
                    // replaced by the row from Polizas with the same Nic, or copied as a new
                    // ResponseFavorites2 when Polizas has no such row, as after a search narrowed
                    // it.
                    foreach (var f in App.ListaFavoritos)
                    {
                        foreach (ResponseFavorites2 p in SeleccionarPolizaVM.Polizas)
                        {
                            if (f.Nic == p.Nic)
                            {
                                App.ListaFavoritos2.Add(p);
                                todasPolizasCargadas = true;
                                // An unselected match is still added to ListaFavoritos2, but
                                // contributes nothing to foo or the label.
                                if (p.Seleccionado == false)
                                {
                                    break;
                                }
                                // Every selected account without an alias shows its Nic.
                                if (string.IsNullOrEmpty(p.Alias))
                                {
                                    p.Alias = p.Nic;
                                }
                                // The first selected match starts foo and polizasStr, and later
                                // ones are appended after a comma. Example: Nics 1 and 2 with
                                // aliases "Casa" and "SIN ALIAS" give foo "1,2" and polizasStr
                                // "(Casa),(2)".
                                if (primera == true)
                                {
                                    foo = p.Nic;
                                    if (p.Alias.ToLower().Contains(sinAlias.ToLower()))
                                    {
                                        polizasStr = "(" + p.Nic + ")";
                                    }
                                    else
                                    {
                                        polizasStr = "(" + p.Alias + ")";
                                    }

                                    primera = false;
                                    break;
                                }
                                else
                                {
                                    foo = foo + "," + p.Nic;
                                    if (p.Alias.ToLower().Contains(sinAlias.ToLower()))
                                    {
                                        polizasStr = polizasStr + ",(" + p.Nic + ")";
                                    }
                                    else
                                    {
                                        polizasStr = polizasStr + ",(" + p.Alias + ")";
                                    }
                                    break;
                                }
                            }
                        }
                        if (todasPolizasCargadas == false)
                        {
                            App.ListaFavoritos2.Add(new ResponseFavorites2
                            {
                                Nic = f.Nic,
                                Alias = f.Alias,
                                Seleccionado = f.Seleccionado
                            });
                        }
                        // Reset the found flag before checking the next favorite.
                        todasPolizasCargadas = false;
                    }
                }
                // If no favorite matches a selected row, foo stays empty and polizasStr keeps the
                // value it had before.
                App.Polizas = foo;
                LFVMPadre.Refrescar();
                await PopupNavigation.Instance.PopAsync(true);
                return;
            }
            //seleccionar algunas polizas
            if (cantidad >= 1)
            {
                if (cantidad >= 2)
                {
                    // With two or more rows selected, a selected row whose Nic is "Todas" cannot
                    // be combined with the others. The message is shown and the popup stays open.
                    cantidad = SeleccionarPolizaVM.Polizas.Where(f => f.Seleccionado && f.Nic == "Todas").Count();
                    if(cantidad == 1)
                    {
                        await messagingService.ShowMessage("Error", "No se puede seleccionar (Todas) en combinación con una o más pólizas");
                        return;
                    }
                }
                cantidad = 0;//variable que tendra la cantidad de elementos seleccionado
                var filter = SeleccionarPolizaVM.Polizas.Where(f => f.Seleccionado);
                foreach (var f in filter)
                {
                    if (string.IsNullOrEmpty(f.Alias))
                    {
                        //Si no tiene alias se cargan el nic     
                        f.Alias = f.Nic;
                    }
                    // cantidad only goes from 0 to 1 here, so it acts as a first-item flag. Unlike
                    // the switch path, this label follows Polizas order, not favorites order.
                    if (cantidad == 0)
                    {
                        foo = f.Nic;//concatenar el nic
                        if (f.Alias.ToLower().Contains(sinAlias.ToLower()))
                        {
                            polizasStr = "(" + f.Nic + ")";
                        }
                        else
                        {
                            polizasStr = "(" + f.Alias + ")";
                        }
                        cantidad = cantidad + 1;
                    }
                    else
                    {
                        foo = foo + "," + f.Nic;//concatenar el nic
                        if (f.Alias.ToLower().Contains(sinAlias.ToLower()))
                        {
                            polizasStr = polizasStr + ",(" + f.Nic + ")";
                        }
                        else
                        {
                            polizasStr = polizasStr + ",(" + f.Alias + ")";
                        }
                    }
                }
                App.Polizas = foo;//tiene los nic seleccionados concatenados

                //enviar a listado de facturas
                //saber si hubo cambios o si regresa la misma cantidad
                cantidad = SeleccionarPolizaVM.Polizas.Count();
                int antes = App.ListaFavoritos.Count();
                if (cantidad == antes)
                {
                    App.ListaFavoritos2 = new System.Collections.ObjectModel.ObservableCollection<ResponseFavorites2>(SeleccionarPolizaVM.Polizas);
                }
                else
                {
                    // Otherwise it is merged as in the switch path. Matching rows come from
                    // Polizas, and favorites filtered out by the search are copied from
                    // App.ListaFavoritos with their stored Seleccionado value.
                    App.ListaFavoritos2.Clear();
                    bool todasPolizasCargadas = false;
                    foreach (var f in App.ListaFavoritos)
                    {
                        foreach (ResponseFavorites2 p in SeleccionarPolizaVM.Polizas)
                        {
                            if (f.Nic == p.Nic)
                            {
                                App.ListaFavoritos2.Add(p);
                                todasPolizasCargadas = true;
                                break;
                            }
                        }
                        if (todasPolizasCargadas == false)
                        {
                            App.ListaFavoritos2.Add(new ResponseFavorites2
                            {
                                Nic = f.Nic,
                                Alias = f.Alias,
                                Seleccionado = f.Seleccionado
                            });
                        }
                        todasPolizasCargadas = false;
                    }
                }
                //mandar indicador de filtro aplicado a listado de facturas
                LFVMPadre.Pagina = 1;
                LFVMPadre.Refrescar();
                await PopupNavigation.Instance.PopAsync(true);
            }
            else//si no se selecciono alguna poliza
            {
                await messagingService.ShowMessage("", "Seleccione al menos algunas de las opciones por las que desee filtrar.");
            }
        }

        /// <summary>
        /// Runs when a row is toggled while "all" is on and some row is now unselected. The rows
        /// are parked in fav and Polizas is emptied while the all switch is turned off. The same
        /// objects are then re-added and the list is rebound.
        /// </summary>
        private void SwSeleccionarFactura(object sender, ToggledEventArgs e)
        {
            //Si esta activiado todo, si se cambia uno deja de estar activado todo
            if (todasSwitch.IsToggled)
            {
                int cantidad = SeleccionarPolizaVM.Polizas.Where(f => !f.Seleccionado).Count();
                if (cantidad >= 1)
                {
                    System.Collections.Generic.List<ResponseFavorites2> fav = new System.Collections.Generic.List<ResponseFavorites2>();
                    fav.AddRange(SeleccionarPolizaVM.Polizas);
                    SeleccionarPolizaVM.Polizas.Clear();
                    todasSwitch.IsToggled = false;
                    foreach (var f in fav)
                    {
                        SeleccionarPolizaVM.Polizas.Add(f);
                    }
                    ListaPlolizasBusqueda.ItemsSource = SeleccionarPolizaVM.Polizas;
                }
            }
        }

        /// <summary>
        /// Closes the popup and ignores any exception from PopAsync. OnDisappearing still writes
        /// polizasStr back, which on cancel is the value read in the constructor.
        /// </summary>
        private async void Cancelar(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Se aplica un filtro, esto se hace mediante una lista auxiliar que contiene la info de las polizas
        /// y otra que se usa para cargar el listview.
        /// </summary>
        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty search restores every policy from PolizasParaFiltar. The all switch and its
            // label are hidden when there are none, and Aceptar then stops with the no-records
            // message.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                SeleccionarPolizaVM.Polizas.Clear();
                foreach (var p in SeleccionarPolizaVM.PolizasParaFiltar)
                {
                    SeleccionarPolizaVM.Polizas.Add(p);
                }

                if (SeleccionarPolizaVM.Polizas.Count == 0)
                {
                    todasSwitch.IsVisible = false;
                    lbTodas.IsVisible = false;
                }
                else
                {
                    todasSwitch.IsVisible = true;
                    lbTodas.IsVisible = true;
                }
                // Every search change turns the all switch off and calls
                // SeleccionarTodoOnOff(false), whatever was toggled before.
                todasSwitch.IsToggled = false;
                SeleccionarPolizaVM.SeleccionarTodoOnOff(false);
                ListaPlolizasBusqueda.ItemsSource = SeleccionarPolizaVM.Polizas;
            }
            else
            {
                // The trimmed text is matched anywhere in NicAlias, ignoring case, so " casa "
                // finds a NicAlias of "123 Casa".
                var filter = e.NewTextValue.ToLower().Trim();
                var filteredLocations = SeleccionarPolizaVM.PolizasParaFiltar.Where(l => l.NicAlias.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);

                // With no matches the list is bound to the empty query, but Polizas keeps its
                // previous rows. The switch is hidden, so Aceptar refuses to apply a filter.
                if (filteredLocations.Count() == 0)
                {
                    todasSwitch.IsToggled = false;
                    SeleccionarPolizaVM.SeleccionarTodoOnOff(false);

                    ListaPlolizasBusqueda.ItemsSource = filteredLocations;
                    todasSwitch.IsVisible = false;
                    lbTodas.IsVisible = false;
                }
                else
                {
                    // The lazy query over PolizasParaFiltar is copied into fav before Polizas is
                    // cleared, so its results are fixed before the collection changes.
                    System.Collections.Generic.List<ResponseFavorites2> fav = new System.Collections.Generic.List<ResponseFavorites2>();
                    fav.AddRange(filteredLocations);
                    SeleccionarPolizaVM.Polizas.Clear();
                    foreach (var f in fav)
                    {
                        SeleccionarPolizaVM.Polizas.Add(f);
                    }
                    todasSwitch.IsToggled = false;
                    SeleccionarPolizaVM.SeleccionarTodoOnOff(false);

                    todasSwitch.IsVisible = true;
                    lbTodas.IsVisible = true;
                    ListaPlolizasBusqueda.ItemsSource = SeleccionarPolizaVM.Polizas;
                }
            }
        }

        private void TodasSwitch(object sender, ToggledEventArgs e)
        {
            // Passes the all switch state to the view model, which selects or clears the rows.
            SeleccionarPolizaVM.SeleccionarTodoOnOff(e.Value);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on every close, accept or cancel, and publishes the label to the parent and to
            // App.PolizasStr.
            LFVMPadre.PolizasStr = polizasStr;
            App.PolizasStr = polizasStr;
        }
    }
}
