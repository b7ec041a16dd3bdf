using System;
using System.Threading.Tasks;
using SelteVex.ViewModel.Base;
using Xamarin.Forms;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using SelteVex.CustomRenderers;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFacturas : ContentPage
    {
        /// <summary>
        /// Shared blue used for labels, headings, the polizas text and legend captions across the
        /// page.
        /// </summary>
        private static readonly Color ColorAzul = Color.FromHex("#0F6EB8");
        private static readonly Color ColorGris = Color.FromHex("#555655");

        /// <summary>
        /// Set to the same instance as MyListView once the layout has been built.
        /// </summary>
        private ListView oLista;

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
            // Must run before the toolbar item is created, since that item reads its command from
            // the BindingContext, which must already be a ListadoFacturaViewModel here or the cast
            // fails.
            InitializeComponent();

            //Creando boton de subir foto.
            ToolbarItem oToolbarItemSubirFoto = new ToolbarItem()
            {
                IconImageSource = ImageSource.FromFile("Camera.png"),
                Command = ((ViewModel.ListadoFacturaViewModel)this.BindingContext).ValidarPolizasCommand
            };
            this.ToolbarItems.Add(oToolbarItemSubirFoto);
            this.Title = "Documentos";
            // Taken after InitializeComponent; before it MyListView is still null.
            this.oLista = MyListView;

            // Any ViewCell sending "ForceLayout" resets the picker placeholder text; the
            // subscription is kept for the page's lifetime with this page as subscriber.
            MessagingCenter.Subscribe<Xamarin.Forms.ViewCell>(this, "ForceLayout", (sender) =>
            {
                EstadoDocumentoPicker.Title = "Filtrar estado";
            });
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
            oGridFiltros.Children.Add(oContenedorBoton, 0, 0);
            oGridFiltros.Children.Add(EstadoDocumentoPicker, 1, 0);
            oGridFiltros.Children.Add(btAgrupar, 2, 0);
            oGridFiltros.Children.Add(btDesagrupar, 3, 0);
            oGridFiltros.Children.Add(oScrollPolizas, 0, 1);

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
            var oTap = new TapGestureRecognizer();
            // The binding resolves against the inherited BindingContext, so sComando must name a
            // command property of the view model; an unknown name leaves the tap without a
            // command.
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
            var oIcono = new Image { HeightRequest = 20, WidthRequest = 20 };
            // sIcono is a binding path on the view model, not a file name, so the icon follows
            // whatever image the view model exposes.
            oIcono.SetBinding(Image.SourceProperty, sIcono);
            oGrid.Children.Add(oIcono, iColumna, iFila);

            var oTexto = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = sTexto,
                TextColor = ColorAzul,
                FontSize = TamanoEnIos(8)
            };
            // Each convention takes two adjacent columns: icon at iColumna, caption at iColumna +
            // 1, so iColumna is 0, 2 or 4 in the six-column legend grid.
            oGrid.Children.Add(oTexto, iColumna + 1, iFila);
        }

        /// <summary>
        /// Tamaño de letra aplicado solo en iOS.
        /// </summary>
        /// <param name="dTamano"></param>
        /// <returns></returns>
        private static double TamanoEnIos(double dTamano)
        {
            // Outside iOS this returns 0, leaving the control's own default size in place; for
            // example TamanoEnIos(10) gives 10 on iOS and 0 elsewhere.
            return Device.RuntimePlatform == Device.iOS ? dTamano : 0d;
        }

        /// <summary>
        /// Seleccionar póliza.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtSeleccionarPoliza(object sender, EventArgs e)
        {
            // The popup push is wrapped in a started Task with an async lambda, so the handler
            // returns at once and exceptions from the push are not observed here.
            Task task = new Task(async () =>
            {
                await Navigation.PushPopupAsync(new View.Filtros());

            });
            task.Start();
        }
        /// <summary>
        /// Validando pago de las facturas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void ValidarPagoFacturas(object sender, EventArgs e)
        {
            try
            {
                // Only documents with IsChecked set are sent; an empty selection still goes to
                // validation and simply shows no count message.
                ListResult oListResult = new ListResult() { CardCode = ViewModel.ListadoFacturaViewModel.PolizaActual.CardCode, LicTradNum = ViewModel.ListadoFacturaViewModel.PolizaActual.LicTradNum, FacturasSeleccionadas = (from oFactura in ViewModel.ListadoFacturaViewModel.Facturas where oFactura.IsChecked select oFactura).ToArray() };

                // When offline nothing happens and no message is shown.
                if (await Helpers.Helper.EstasConectado())
                {
                    if (await oListResult.ValidarPagoFacturas())
                    {
                        foreach (var item in oListResult.FacturasSeleccionadas)
                        {
                            // Clears the local checked flag for each imported document so it is
                            // not selected again on reload; documents missing locally are skipped.
                            var oValidar = await App.DbLocal.SeleccionarRegistro<PolizaFactura>(async conn => await conn.Table<PolizaFactura>().Where(x => x.InvoiceId == item.InvoiceId).FirstOrDefaultAsync());
                            if (oValidar != null)
                            {
                                oValidar.IsChecked = false;
                                await App.DbLocal.GuardarRegistro<PolizaFactura>(async conn => await conn.UpdateAsync(oValidar));
                            }
                        }
                        if (oListResult.FacturasSeleccionadas.Any())
                        {
                            await DisplayAlert("Mensaje", $"Se han importado {oListResult.FacturasSeleccionadas.Length} documentos.", "Ok");
                        }
                        // The collection is rebuilt from the documents still checked in memory,
                        // keeping that selection.
                        ViewModel.ListadoFacturaViewModel.Facturas.ToObservableCollection(
                            (from oFactura in ViewModel.ListadoFacturaViewModel.Facturas.FromObservableCollection()
                             where oFactura.IsChecked
                             select oFactura).ToList());
                        // The legend is refreshed only when documents remain after the rebuild.
                        if (ViewModel.ListadoFacturaViewModel.Facturas.Count > 0)
                        {
                            await ViewModel.ListadoFacturaViewModel.ConvencionesSS();
                        }
                    }
                    else
                    {
                        await DisplayAlert("Mensaje", "Error inesperado importando los documentos.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                await new ViewModel.Base.PageBaseModel().GestionarError(ex, Title);
            }
        }

        /// <summary>
        /// Evento cuando se modifica el picker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PickerEstadoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Asegurandose que si se cambie el estado del documento.
            var oPicker = sender as Picker;
            if (oPicker != null)
            {
                // SelectedIndex is -1 when the selection is cleared; ignoring it keeps the filter
                // from running with no state.
                if (oPicker.SelectedIndex >= 0)
                {
                    // The previous state is kept before the new one is applied, so the view model
                    // can compare or restore it.
                    ViewModel.ListadoFacturaViewModel.EstadoDocumentoOld = ViewModel.ListadoFacturaViewModel.EstadoDocumento;
                    ViewModel.ListadoFacturaViewModel.EstadoDocumento = (Helpers.EstadoDocumento)oPicker.SelectedItem;
                    // Changing the filter restarts paging from the first page before reloading.
                    ViewModel.ListadoFacturaViewModel.PaginaActual = 0;
                    ViewModel.ListadoFacturaViewModel.ListadosCommand.Execute(true);
                }
            }
        }
        /// <summary>
        /// Cambio de página.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PickerRegistros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the reload while no row count has been chosen yet.
            if (((ViewModel.ListadoFacturaViewModel)this.BindingContext).Registros != null)
            {
                ViewModel.ListadoFacturaViewModel.PaginaActual = 0;
                ViewModel.ListadoFacturaViewModel.ListadosCommand.Execute(true);
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ConvencionesPanel.Content = null;
            // Empties the panel before sliding it further down out of view over 250 ms; its
            // content is not rebuilt here.
            await ConvencionesPanel.LayoutTo(new Rectangle(0, 1.6223, 1, 0.40), 250, Easing.SpringIn);
        }
    }
}
