/*
 * Builds an invoice list screen in code and binds it to a ListadoFacturasViewModel, which is the
 * page's BindingContext and supplies the data, paging properties and commands. The constructor
 * builds the controls through InitializeComponent and then seeds the document-state picker. The
 * filter pickers reset the page to 1 and call FiltrarFacturasPoliza, but the state picker does so
 * only after OnAppearing has set controlFiltro, so the seeding in the constructor does not start a
 * query. Each row's switch runs SwSeleccionarFactura, which recomputes whether the group and
 * ungroup buttons are enabled. The shared policy filter in App is reset in OnDisappearing.
 */
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFacturas : ContentPage
    {
        /// <summary>
        /// True while the conventions panel is raised; TapGestureRecognizer_Tapped reads it to
        /// choose the direction and flips it.
        /// </summary>
        public bool ConvencionesVisibles;
        /// <summary>
        /// Receives the panel's TranslationY just before the panel slides back to 0.
        /// </summary>
        public double tamanoOriginal;
        /// <summary>
        /// View model shared with SeleccionarPolizaPage, which gets this same instance when the
        /// policy selector opens.
        /// </summary>
        public ListadoFacturasViewModel LFVM;
        private ApiService apiService;
        /// <summary>
        /// Filled by VerDetalle_Tapped from the API and used only to build url.
        /// </summary>
        private string token = "";
        private string url = "";
        /// <summary>
        /// Stays false until the first OnAppearing. Until then the state picker's
        /// SelectedIndexChanged handler does nothing, and the row-count picker's handler only
        /// raises IsRunning.
        /// </summary>
        private bool controlFiltro = false;
        /// <summary>
        /// Set to true by OnBackButtonPressed and by OnDisappearing when the reset branch runs.
        /// </summary>
        public bool _canClose = false;
        private static readonly Color ColorAzul = Color.FromHex("#0F6EB8");
        private static readonly Color ColorGris = Color.FromHex("#555655");

        /// <summary>
        /// These controls are created in InitializeComponent rather than in markup, so they stay
        /// null until it runs; every handler below depends on that call having happened.
        /// </summary>
        private Picker EstadoDocumentoPicker;
        private Image btAgrupar;
        private Image btDesagrupar;
        private Entry Pagina;
        private Picker PickerRegistros;
        private ListView MyListView;
        private Frame ConvencionesPanel;
        private Label textoConvenciones;

        public ListadoFacturas()
        {
            // Must run before EstadoDocumentoPicker is touched on the next lines, because
            // InitializeComponent is what creates that picker.
            InitializeComponent();
            apiService = new ApiService();
            LFVM = new ListadoFacturasViewModel();
            // The controls were built with bindings by property name; those bindings resolve
            // against this view model from this assignment on.
            BindingContext = LFVM;
            EstadoDocumentoPicker.ItemsSource = App.EstadosDocumento;
            // Selects the third entry, so App.EstadosDocumento must hold at least three items. The
            // SelectedIndexChanged this raises is ignored because controlFiltro is still false.
            // The choice reaches the view model through the EstadoDocumento binding.
            EstadoDocumentoPicker.SelectedIndex = 2; 
            // Outside iOS the navigation bar is hidden entirely; on iOS the bar stays and only its
            // title is cleared.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        protected override async void OnAppearing()
        {
            // Set before the null check so that picker changes trigger filtering from the first
            // appearance on, even if the early return is taken.
            controlFiltro = true;
            base.OnAppearing();
            if (LFVM == null)
            {
                return;
            }

            // IsRunning drives both the list's refresh indicator and the full-page loading
            // overlay, so raising it shows both while the reload runs.
            if (!LFVM.IsRunning)
            {
                LFVM.IsRunning = true;
            }

            // Shows the payment popup once per flag: the flag is cleared only after the push
            // completes, so later appearances do not repeat it.
            if (App.PagoRealizado)
            {
                 await PopupNavigation.Instance.PushAsync(new NotificacionPagoPopUp());
                App.PagoRealizado = false;
            }
            // Reloads on every appearance, so returning from the policy selector or from a payment
            // shows fresh data.
            LFVM.FiltrarFacturasPoliza();
        }

        /// <summary>
        /// Clicking the panel toggles it: hiding moves it back to TranslationY 0, its
        /// AbsoluteLayout position; showing moves it up by 90% of its height. For example, a panel
        /// 300 high goes to -270. Both moves take 250 ms.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (ConvencionesVisibles)
            {
                // Captured before the reset, while the panel is still raised.
                tamanoOriginal = ConvencionesPanel.TranslationY;
                ConvencionesVisibles = false;
                textoConvenciones.Text = "Mostrar convenciones";
                await ConvencionesPanel.TranslateTo(0, 0,
                                                250, Easing.SinIn);
            }
            else
            {
                ConvencionesVisibles = true;
                textoConvenciones.Text = "Ocultar convenciones";
                await ConvencionesPanel.TranslateTo(0, -ConvencionesPanel.Height * 0.9,
                                                250, Easing.SinIn);
            }
        }

        /// <summary>
        /// A state change restarts at page 1, so a narrower filter never asks for a page beyond its
        /// results.
        /// </summary>
        private void PickerEstadoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (controlFiltro)
            {
                LFVM.IsRunning = true;
                LFVM.Pagina = 1;
                LFVM.FiltrarFacturasPoliza();
            }
        }

        private void PickerRegistros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the state picker, this raises IsRunning before the controlFiltro check, so it
            // also takes effect while the page is being built.
            LFVM.IsRunning = true;
            if (controlFiltro)
            {
                LFVM.Pagina = 1;
                LFVM.FiltrarFacturasPoliza();
            }
        }

        /// <summary>
        /// If the API returns a token for App.CorreoElectronico, the browser opens the LoginExterno
        /// page with that token as the tokenJWT query value. Otherwise it opens a route made by
        /// joining App.NIC, App.Nombre, App.CorreoElectronico and App.NumeroCelular with slashes.
        /// The page then lowers IsRunning.
        /// </summary>
        private async void VerDetalle_Tapped(object sender, EventArgs e)
        {
            //Saber si existe algun token para este email
            token = await apiService.UserValidateWebPago(App.CorreoElectronico);

            if (!string.IsNullOrEmpty(token))
            {
                // The token is appended to the query string as returned, with no further encoding.
                url = AppConfiguration.ApiHostMitevik + "DesktopModules/Gateway.AppMobileExterno/LoginExterno.aspx?tokenJWT=" + token;
            }
            else
            {
                url = AppConfiguration.ApiHostMitevik + "AppMobileExterno#/List/" + App.NIC + "//" + App.Nombre + "//" + App.CorreoElectronico + "/" + App.NumeroCelular + "//";
            }


            // Device.OpenUri opens the address outside the app, so this page does not track what
            // happens there.
            Device.OpenUri(new Uri(url));
            LFVM.IsRunning = false;
        }

        /// <summary>
        /// Recomputes the toolbar after each toggle. Ungroup is enabled when any selected row is
        /// "CAF". Group ends up enabled in two cases. The first is exactly two selected rows with
        /// the same Periodo and NIC, exactly one of them "MORA". The second is two or more selected
        /// rows, none of them "MORA". Example: selecting a "MORA" row and a regular row of the same
        /// Periodo and NIC enables it. Selecting two "MORA" rows disables it.
        /// </summary>
        private void SwSeleccionarFactura(object sender, ToggledEventArgs e)
        {
            // This first result for btAgrupar is provisional; every path through the checks below
            // sets the button's state again.
            if (LFVM.Facturas.Where(f => f.Seleccionado).Count() >= 2)
            {
                btAgrupar.IsEnabled = true;
                btAgrupar.Opacity = 1;
            }
            else
            {
                btAgrupar.IsEnabled = false;
                btAgrupar.Opacity = 0.3;
            }
            if (LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento == "CAF").Count() >= 1)
            {
                btDesagrupar.IsEnabled = true;
                btDesagrupar.Opacity = 1;
            }
            else
            {
                btDesagrupar.IsEnabled = false;
                btDesagrupar.Opacity = 0.3;
            }
            var facturasSelecionadas = LFVM.Facturas.Where(f => f.Seleccionado);
            var numberRegistros = facturasSelecionadas.Count();
            // Because && short-circuits, the [0] lookup runs only for selected rows. With nothing
            // selected the count is 0 and the empty list is never indexed.
            var numberPeriodosIguales = LFVM.Facturas.Where(f => f.Seleccionado && f.Periodo == facturasSelecionadas.ToList()[0].Periodo && f.NIC == facturasSelecionadas.ToList()[0].NIC).Count();
            // Both equalities together mean exactly two rows are selected and they share the first
            // selected row's Periodo and NIC.
            if (numberPeriodosIguales == numberRegistros && numberPeriodosIguales == 2)
            {
                if(LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento == "MORA").Count()==1){
                    btAgrupar.IsEnabled = true;
                    btAgrupar.Opacity = 1;
                    return;
                }
            }
            if (LFVM.Facturas.Where(f => f.Seleccionado).Count() >= 2)
            {
                // Holds only when no selected row has TipoDocumento "MORA".
                if(LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento !="MORA").Count() == numberRegistros)
                {
                    btAgrupar.IsEnabled = true;
                    btAgrupar.Opacity = 1;
                    return;
                }
            }
            // Reached for zero or one selection, or for a mix containing "MORA" that failed the
            // pair rule above.
            btAgrupar.IsEnabled = false;
            btAgrupar.Opacity = 0.3;
        }

        /// <summary>
        /// IsVisibleSelecPoliz works as a latch: it is false while PushAsync is pending, so a
        /// second tap cannot open a second selector.
        /// </summary>
        private async void BtSeleccionarPoliza(object sender, EventArgs e)
        {
            if(LFVM.IsVisibleSelecPoliz)
            {
                LFVM.IsVisibleSelecPoliz = false;
                await PopupNavigation.Instance.PushAsync(new SeleccionarPolizaPage(LFVM));
                LFVM.IsVisibleSelecPoliz = true;
            }
        }
        /// <summary>
        /// Returning true stops the platform's default back handling; the page is popped through
        /// Navigation instead, without waiting for the pop to finish.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();

            return _canClose = true;
        }

        /// <summary>
        /// Exists so that the synchronous OnBackButtonPressed can start the asynchronous pop.
        /// </summary>
        private async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }
        protected override void OnDisappearing()
        {
                    // The reset runs only when the last page on the stack is this page or the
                    // stack is empty. It clears App.ListaFavoritos2 and puts the policy filter
                    // back to "Todas".
                    if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
                    {
                        _canClose = true;
                        App.ListaFavoritos2.Clear();
                        App.Polizas = "Todas";
                        App.PolizasStr= "(Todas)";
                    }
                base.OnDisappearing();
        }

        /// <summary>
        /// Construye la interfaz de la página.
        /// </summary>
        private void InitializeComponent()
        {
            ControlTemplate = (ControlTemplate)Application.Current.Resources["MainPageTemplateFooter"];

            // Botón de selección de póliza.
            var oFondoBoton = new Image { Aspect = Aspect.AspectFit, Source = "FondoBotonDegradado.PNG" };
            var oSeleccionarPoliza = new Label
            {
                Text = "Selec. Póliza",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            var oTapPoliza = new TapGestureRecognizer();
            oTapPoliza.Tapped += BtSeleccionarPoliza;
            oSeleccionarPoliza.GestureRecognizers.Add(oTapPoliza);

            var oGridBoton = new Grid();
            oGridBoton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oGridBoton.Children.Add(oFondoBoton);
            oGridBoton.Children.Add(oSeleccionarPoliza);

            var oContenedorBoton = new Grid();
            oContenedorBoton.Children.Add(oGridBoton);

            // Filtro por estado del documento.
            EstadoDocumentoPicker = new Picker
            {
                Title = "Filtrar estado",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ColorGris,
                ItemDisplayBinding = new Binding("Description")
            };
            EstadoDocumentoPicker.SetBinding(Picker.SelectedItemProperty, "EstadoDocumento");
            EstadoDocumentoPicker.SelectedIndexChanged += PickerEstadoDocumento_SelectedIndexChanged;

            // Botones de agrupación.
            btAgrupar = new Image
            {
                HeightRequest = 20,
                Source = "AgruparFactura.png",
                WidthRequest = 30,
                IsEnabled = false,
                Opacity = 0.3
            };
            btAgrupar.GestureRecognizers.Add(CrearTapComando("AgruparCommand"));

            btDesagrupar = new Image
            {
                HeightRequest = 20,
                Source = "EliminarAgrupacion.png",
                WidthRequest = 30,
                IsEnabled = false,
                Opacity = 0.3
            };
            btDesagrupar.GestureRecognizers.Add(CrearTapComando("DesagruparCommand"));

            // Pólizas seleccionadas.
            var oPolizas = new Label
            {
                TextColor = ColorAzul,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            oPolizas.SetBinding(Label.TextProperty, "PolizasStr");
            var oScrollPolizas = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = oPolizas
            };
            Grid.SetColumnSpan(oScrollPolizas, 4);

            var oGridFiltros = new Grid { Margin = new Thickness(5, 0) };
            oGridFiltros.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridFiltros.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridFiltros.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oGridFiltros.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oGridFiltros.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            oGridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            oGridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            oGridFiltros.Children.Add(oContenedorBoton, 0, 0);
            oGridFiltros.Children.Add(EstadoDocumentoPicker, 1, 0);
            oGridFiltros.Children.Add(btAgrupar, 2, 0);
            oGridFiltros.Children.Add(btDesagrupar, 3, 0);
            oGridFiltros.Children.Add(oScrollPolizas, 0, 1);

            // Detalle de las facturas en el portal.
            var oVerDetalle = new Label { Text = "Ver detalle", TextColor = ColorAzul, HorizontalOptions = LayoutOptions.End };
            var oTapVerDetalle = new TapGestureRecognizer();
            oTapVerDetalle.Tapped += VerDetalle_Tapped;
            oVerDetalle.GestureRecognizers.Add(oTapVerDetalle);
            Grid.SetColumnSpan(oVerDetalle, 4);
            oGridFiltros.Children.Add(oVerDetalle, 0, 2);

            // Paginación.
            var oTextoPagina = new Label
            {
                Text = "Página",
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ColorAzul,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = TamanoEnIos(10)
            };

            var oAnterior = new Image { Source = "previous.png" };
            oAnterior.SetBinding(VisualElement.IsVisibleProperty, "Previous");
            oAnterior.GestureRecognizers.Add(CrearTapComando("PreviousPageCommand"));

            Pagina = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsReadOnly = true,
                TextColor = ColorGris,
                FontSize = 17
            };
            Pagina.SetBinding(Entry.TextProperty, "Pagina", BindingMode.TwoWay);

            var oSiguiente = new Image { Source = "nextpag.png" };
            oSiguiente.SetBinding(VisualElement.IsVisibleProperty, "Next");
            oSiguiente.GestureRecognizers.Add(CrearTapComando("NextPageCommand"));

            var oTextoFilas = new Label
            {
                Text = "Filas por página",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ColorAzul,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = TamanoEnIos(10)
            };

            PickerRegistros = new Picker
            {
                Title = "Registros",
                FontSize = 17,
                TextColor = ColorGris
            };
            PickerRegistros.SetBinding(Picker.SelectedItemProperty, "Registros");
            PickerRegistros.SelectedIndexChanged += PickerRegistros_SelectedIndexChanged;
            PickerRegistros.ItemsSource = new short[] { 5, 10, 15 };

            var oGridPaginacion = new Grid { Margin = new Thickness(5, 0), ColumnSpacing = 2 };
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            oGridPaginacion.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridPaginacion.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            oGridPaginacion.Children.Add(oTextoPagina, 0, 0);
            oGridPaginacion.Children.Add(oAnterior, 1, 0);
            oGridPaginacion.Children.Add(Pagina, 2, 0);
            oGridPaginacion.Children.Add(oSiguiente, 3, 0);
            oGridPaginacion.Children.Add(oTextoFilas, 4, 0);
            oGridPaginacion.Children.Add(PickerRegistros, 5, 0);

            // Listado de documentos.
            MyListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true
            };
            MyListView.SetBinding(ListView.ItemsSourceProperty, "Facturas");
            MyListView.SetBinding(ListView.IsRefreshingProperty, "IsRunning");
            MyListView.SetBinding(ListView.RefreshCommandProperty, "RefreshListCommand");
            MyListView.ItemTemplate = new DataTemplate(CargarPlantillaFactura);

            var oMensaje = new Label
            {
                TextColor = ColorAzul,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            oMensaje.SetBinding(Label.TextProperty, "TxtMensaje");
            var oSinRegistros = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            oSinRegistros.SetBinding(VisualElement.IsVisibleProperty, "SinRegistros");
            oSinRegistros.Children.Add(oMensaje);

            var oGridListado = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            oGridListado.Children.Add(MyListView);
            oGridListado.Children.Add(oSinRegistros);

            var oGridPrincipal = new Grid();
            AbsoluteLayout.SetLayoutBounds(oGridPrincipal, new Rectangle(0, 0, 1, 0.93));
            AbsoluteLayout.SetLayoutFlags(oGridPrincipal, AbsoluteLayoutFlags.All);
            oGridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            oGridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            oGridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            oGridPrincipal.Children.Add(oGridFiltros, 0, 0);
            oGridPrincipal.Children.Add(oGridPaginacion, 0, 1);
            oGridPrincipal.Children.Add(oGridListado, 0, 2);

            // Panel de convenciones.
            ConvencionesPanel = new Frame
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0)
            };
            AbsoluteLayout.SetLayoutBounds(ConvencionesPanel, new Rectangle(0, 1.5723, 1, 0.4));
            AbsoluteLayout.SetLayoutFlags(ConvencionesPanel, AbsoluteLayoutFlags.All);
            var oTapConvenciones = new TapGestureRecognizer();
            oTapConvenciones.Tapped += TapGestureRecognizer_Tapped;
            ConvencionesPanel.GestureRecognizers.Add(oTapConvenciones);

            textoConvenciones = new Label
            {
                BackgroundColor = Color.FromHex("#3B639F"),
                HeightRequest = 25,
                VerticalTextAlignment = TextAlignment.Center,
                Text = " Mostrar convenciones",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };
            Grid.SetColumn(textoConvenciones, 1);

            var oGridConvenciones = new Grid { Padding = new Thickness(2), RowSpacing = 1 };
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            oGridConvenciones.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int iFila = 0; iFila < 5; iFila++)
            {
                oGridConvenciones.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var oTiposDocumentos = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Tipos de documentos",
                TextColor = ColorAzul,
                FontSize = TamanoEnIos(10)
            };
            Grid.SetColumnSpan(oTiposDocumentos, 2);
            oGridConvenciones.Children.Add(oTiposDocumentos, 0, 0);

            var oEstadosDocumentos = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Estados de los documentos",
                TextColor = ColorAzul,
                FontSize = TamanoEnIos(10)
            };
            Grid.SetColumnSpan(oEstadosDocumentos, 4);
            oGridConvenciones.Children.Add(oEstadosDocumentos, 2, 0);

            AgregarConvencion(oGridConvenciones, "FacturaCorriente", "Factura corriente", 0, 1);
            AgregarConvencion(oGridConvenciones, "CuponDePago", "Cupón de pago", 2, 1);
            AgregarConvencion(oGridConvenciones, "DocumentoPorPagar", "Documento por pagar", 4, 1);
            AgregarConvencion(oGridConvenciones, "CuentaAgrupada", "Cuenta Agrupada", 0, 2);
            AgregarConvencion(oGridConvenciones, "DocumentoNoPagable", "Documento no pagable", 2, 2);
            AgregarConvencion(oGridConvenciones, "DocumentoPagado", "Documento pagado", 4, 2);
            AgregarConvencion(oGridConvenciones, "ReciboDeCaja", "Recibo de caja", 0, 3);
            AgregarConvencion(oGridConvenciones, "PagoEnProceso", "Pago en proceso", 2, 3);
            AgregarConvencion(oGridConvenciones, "PagoBloqueado", "Pago bloqueado", 4, 3);
            AgregarConvencion(oGridConvenciones, "Mora", "Mora", 0, 4);

            var oContenidoConvenciones = new StackLayout();
            oContenidoConvenciones.Children.Add(textoConvenciones);
            oContenidoConvenciones.Children.Add(new ScrollView { Content = oGridConvenciones });
            ConvencionesPanel.Content = oContenidoConvenciones;

            // Indicador de carga.
            var oCargando = new ContentView
            {
                ControlTemplate = (ControlTemplate)Application.Current.Resources["LoadingControl"]
            };
            oCargando.SetBinding(VisualElement.IsVisibleProperty, "IsRunning");
            AbsoluteLayout.SetLayoutBounds(oCargando, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(oCargando, AbsoluteLayoutFlags.All);

            var oContenido = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            oContenido.Children.Add(oGridPrincipal);
            oContenido.Children.Add(ConvencionesPanel);
            oContenido.Children.Add(oCargando);
            Content = oContenido;
        }

        /// <summary>
        /// Crea un gesto que ejecuta el comando indicado del contexto.
        /// </summary>
        /// <param name="sComando"></param>
        /// <returns></returns>
        private static TapGestureRecognizer CrearTapComando(string sComando)
        {
            // Used for the buttons whose action lives in the view model, such as AgruparCommand
            // and NextPageCommand.
            var oTap = new TapGestureRecognizer();
            // The path resolves against the BindingContext that reaches the gesture through the
            // view it is added to, which is the page's view model.
            oTap.SetBinding(TapGestureRecognizer.CommandProperty, sComando);
            return oTap;
        }

        /// <summary>
        /// Agrega el icono y el texto de una convención.
        /// </summary>
        /// <param name="oGrid"></param>
        /// <param name="sIcono"></param>
        /// <param name="sTexto"></param>
        /// <param name="iColumna"></param>
        /// <param name="iFila"></param>
        private static void AgregarConvencion(Grid oGrid, string sIcono, string sTexto, int iColumna, int iFila)
        {
            // Each convention takes two grid cells: the icon in iColumna and its text in iColumna
            // + 1. For example, AgregarConvencion(grid, "Mora", "Mora", 0, 4) fills columns 0 and
            // 1 of row 4.
            var oIcono = new Image { HeightRequest = 20, WidthRequest = 20 };
            // The icon is not a file name: sIcono is a view model property path, so the view model
            // supplies the image source.
            oIcono.SetBinding(Image.SourceProperty, sIcono);
            oGrid.Children.Add(oIcono, iColumna, iFila);

            var oTexto = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = sTexto,
                TextColor = ColorAzul,
                FontSize = TamanoEnIos(8)
            };
            oGrid.Children.Add(oTexto, iColumna + 1, iFila);
        }

        /// <summary>
        /// Tamaño de letra aplicado solo en iOS.
        /// </summary>
        /// <param name="dTamano"></param>
        /// <returns></returns>
        private static double TamanoEnIos(double dTamano)
        {
            // Returns the requested size only on iOS. For example, TamanoEnIos(10) gives 10 on iOS
            // and 0 on Android.
            return Device.RuntimePlatform == Device.iOS ? dTamano : 0d;
        }

        /// <summary>
        /// Plantilla de cada factura: the selection switch, the bill data, and the pay, PDF and
        /// payment-slip icons.
        /// </summary>
        private ViewCell CargarPlantillaFactura()
        {
            // Created once per cell and used for the background tint from the row's Fila value.
            var converter = new Converters.FilaToColorConverter();

            var swSeleccionarFactura = new Switch();
            // The two-way binding writes Seleccionado back to the invoice, and
            // SwSeleccionarFactura counts that property. Toggled also fires when a recycled cell
            // receives a new IsToggled value, so that handler has to stay free of side effects
            // beyond recomputing the buttons.
            swSeleccionarFactura.SetBinding(Switch.IsToggledProperty, "Seleccionado", BindingMode.TwoWay);
            swSeleccionarFactura.SetValue(Grid.ColumnProperty, 0);
            swSeleccionarFactura.SetValue(Grid.RowProperty, 0);
            swSeleccionarFactura.SetValue(Grid.RowSpanProperty, 6);
            // The same Estado converter drives the payment icon's visibility at 706, so a row can
            // be selected exactly when its payment icon shows.
            swSeleccionarFactura.SetBinding(Switch.IsEnabledProperty, new Binding("Estado", converter: new Converters.EstadoToBooleanConverter()));
            swSeleccionarFactura.VerticalOptions = LayoutOptions.Center;
            // Each toggle enables or disables the group and ungroup buttons through
            // SwSeleccionarFactura.
            swSeleccionarFactura.Toggled += SwSeleccionarFactura;

            var nFactura = new Label { Text = "N° Factura" };
            nFactura.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            nFactura.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            nFactura.SetValue(Grid.ColumnProperty, 1);
            nFactura.SetValue(Grid.RowProperty, 0);
            nFactura.TextColor = Color.FromRgb(15, 110, 184);

            var periodo = new Label { Text = "Periodo" };
            periodo.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            periodo.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            periodo.SetValue(Grid.ColumnProperty, 2);
            periodo.SetValue(Grid.RowProperty, 0);
            periodo.TextColor = Color.FromRgb(15, 110, 184);

            var vence = new Label { Text = "Vence" };
            vence.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            vence.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            vence.SetValue(Grid.ColumnProperty, 1);
            vence.SetValue(Grid.RowProperty, 2);
            vence.TextColor = Color.FromRgb(15, 110, 184);

            var alias = new Label();
            alias.SetBinding(Label.TextProperty, "Alias");
            alias.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            alias.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            alias.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            alias.SetValue(Grid.ColumnProperty, 2);
            alias.SetValue(Grid.RowProperty, 2);
            alias.TextColor = Color.FromRgb(15, 110, 184);

            var valor = new Label { Text = "Valor" };
            valor.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            valor.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            valor.SetValue(Grid.ColumnProperty, 1);
            valor.SetValue(Grid.RowProperty, 4);
            valor.TextColor = Color.FromRgb(15, 110, 184);


            var txtNumeroData = new Label();
            txtNumeroData.SetBinding(Label.TextProperty, "NumeroFactura");
            txtNumeroData.SetValue(Grid.ColumnProperty, 1);
            txtNumeroData.SetValue(Grid.RowProperty, 1);
            txtNumeroData.TextColor = Color.FromRgb(15, 110, 184);

            // The invoice number gets 11 on Android and 10 on iOS; on any other platform it keeps
            // the default size.
            if (Device.RuntimePlatform == Device.Android)
            {
                txtNumeroData.SetValue(Label.FontSizeProperty, 11);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                txtNumeroData.SetValue(Label.FontSizeProperty, 10);
            }

            var txtPeriodoData = new Label();
            txtPeriodoData.SetBinding(Label.TextProperty, "Periodo");
            txtPeriodoData.SetValue(Grid.ColumnProperty, 2);
            txtPeriodoData.SetValue(Grid.RowProperty, 1);
            txtPeriodoData.TextColor = Color.FromRgb(15, 110, 184);

            if (Device.RuntimePlatform == Device.iOS)
            {
                txtPeriodoData.SetValue(Label.FontSizeProperty, 10);
            }

            var txtVenceData = new Label();
            // Shows the due date as day, month and four-digit year separated by hyphens.
            txtVenceData.SetBinding(Label.TextProperty, new Binding("Vence", stringFormat: "{0:dd-MM-yyyy}"));
            txtVenceData.SetValue(Grid.ColumnProperty, 1);
            txtVenceData.SetValue(Grid.RowProperty, 3);
            txtVenceData.TextColor = Color.FromRgb(15, 110, 184);
            if (Device.RuntimePlatform == Device.iOS)
            {
                txtVenceData.SetValue(Label.FontSizeProperty, 10);
            }

            var txtNicData = new Label();
            txtNicData.SetBinding(Label.TextProperty, "NIC");
            txtNicData.SetValue(Grid.ColumnProperty, 2);
            txtNicData.SetValue(Grid.RowProperty, 3);
            txtNicData.TextColor = Color.FromRgb(15, 110, 184);

            if (Device.RuntimePlatform == Device.iOS)
            {
                txtNicData.SetValue(Label.FontSizeProperty, 10);
            }

            var txtValorData = new Label();
            txtValorData.SetBinding(Label.TextProperty, "ValorString");
            txtValorData.SetValue(Grid.ColumnProperty, 1);
            txtValorData.SetValue(Grid.RowProperty, 5);
            txtValorData.SetValue(Grid.ColumnSpanProperty, 2);
            txtValorData.TextColor = Color.FromRgb(15, 110, 184);

            if (Device.RuntimePlatform == Device.iOS)
            {
                txtValorData.SetValue(Label.FontSizeProperty, 10);
            }

            var tipoImg = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25
            };
            // The type icon comes from TipoDocumento and the state icon from Estado, each through
            // its own converter.
            tipoImg.SetBinding(Image.SourceProperty, new Binding("TipoDocumento", converter: new Converters.TipoDocumentoToImageSourceConverter()));

            var estadoImg = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25
            };
            estadoImg.SetBinding(Image.SourceProperty, new Binding("Estado", converter: new Converters.EstadoDocumentoToImageSourceConverter()));

            var estadotipo = new StackLayout
            {
                Children = {
                tipoImg,
                estadoImg
            }
            };
            estadotipo.SetValue(Grid.ColumnProperty, 2);
            estadotipo.SetValue(Grid.RowProperty, 4);
            estadotipo.SetValue(Grid.RowSpanProperty, 2);
            // Places the two icons side by side, spanning rows 4 and 5 of column 2, next to the
            // value.
            estadotipo.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

            var pseImg = new Image
            {
                Source = ImageSource.FromFile("PSE.png"),
                HeightRequest = 20,
                WidthRequest = 20
            };

            pseImg.SetBinding(Image.IsVisibleProperty, new Binding("Estado", converter: new Converters.EstadoToBooleanConverter()));
            pseImg.SetValue(Grid.ColumnSpanProperty, 2);
            pseImg.SetValue(Grid.ColumnProperty, 3);
            pseImg.SetValue(Grid.RowProperty, 0);
            pseImg.SetValue(Grid.RowSpanProperty, 3);
            TapGestureRecognizer pseTap = new TapGestureRecognizer();
            // The cell's BindingContext is the invoice itself, so the command is taken from
            // MyListView's BindingContext. The "." parameter passes the row's invoice. MyListView
            // is assigned before this template first runs.
            pseTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PagarCommand", source: MyListView));
            pseTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            pseImg.GestureRecognizers.Add(pseTap);

            var vpfImg = new Image
            {
                Source = ImageSource.FromFile("VerPdf1.png"),
                HeightRequest = 20,
                WidthRequest = 20
            };
            vpfImg.SetValue(Grid.ColumnProperty, 3);
            vpfImg.SetValue(Grid.RowProperty, 3);
            vpfImg.SetValue(Grid.RowSpanProperty, 3);
            // The PDF icon's visibility depends on TipoDocumento, not on Estado.
            vpfImg.SetBinding(Image.IsVisibleProperty, new Binding("TipoDocumento", converter: new Converters.EstadoMoraToBooleanConverter()));
            TapGestureRecognizer vpfTap = new TapGestureRecognizer();
            vpfTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescargarPdfCommand", source: MyListView));
            vpfTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            vpfImg.GestureRecognizers.Add(vpfTap);

            var cbImg = new Image
            {
                Source = ImageSource.FromFile("Codigo_Barra.png"),
                HeightRequest = 20,
                WidthRequest = 20
            };
            // The barcode icon has no visibility binding, so it shows on every row.
            cbImg.SetValue(Grid.ColumnProperty, 4);
            cbImg.SetValue(Grid.RowProperty, 3);
            cbImg.SetValue(Grid.RowSpanProperty, 3);
            TapGestureRecognizer cbTap = new TapGestureRecognizer();
            cbTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescargarVolantePagoCommand", source: MyListView));
            cbTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            cbImg.GestureRecognizers.Add(cbTap);

            // Five columns: an auto-sized switch column, two equal data columns and two 30-wide
            // icon columns. Six rows of 20 give each card a fixed height of 120. The captions sit
            // in rows 0, 2 and 4, with their values in the row below.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
        {
            new ColumnDefinition{Width = new GridLength(0,GridUnitType.Auto)},
            new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)},
            new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)},
            new ColumnDefinition{Width = new GridLength(30,GridUnitType.Absolute)},
            new ColumnDefinition{Width = new GridLength(30,GridUnitType.Absolute)}
        },
                RowDefinitions =
    {
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)}
        },

                Children = {
            { swSeleccionarFactura,0,0},
            { nFactura,1,0},
            { periodo,2,0},
            { vence,1,2},
            { alias,2,2},
            {valor, 1,4 },
            { txtNumeroData,1,1},
            { txtPeriodoData,2,1},
            {txtVenceData,1,3 },
            { txtNicData,2,3},
            { txtValorData,1,5},
            { estadotipo,2,4},
            {pseImg,3,0},
            {vpfImg,3,3},
            {cbImg,4,3}
                }
            };

            // The tint is a sibling of the content rather than its parent. Opacity applies to a
            // view's children, so this keeps the 0.4 fade off the text and icons.
            var fondo = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.4
            };
            fondo.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Fila", converter: converter));

            var viewCell = new ViewCell
            {
                View = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        fondo,
                        new StackLayout
                        {
                            Opacity = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Padding = 5,
                            Children = { grid }
                        }
                    }
                }
            };
            // The row's switch, NIC and value labels are named in the cell's name scope.
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(viewCell, nameScope);
            // Each cell gets its own scope, so with recycling the same three names can exist in
            // every row without colliding; a lookup by name on the cell finds that row's controls.
            nameScope.RegisterName("swSeleccionarFactura", swSeleccionarFactura);
            nameScope.RegisterName("NIC", txtNicData);
            nameScope.RegisterName("ValorString", txtValorData);
            return viewCell;
        }
    }
}
