/*
 * Shows places on a map with a sliding list panel, a search box and six category toggles, and
 * opens filter and list pages that share its view model. The constructor builds
 * PuntosPagoYAtencionViewModel around the map and makes it the binding context. Search text
 * filters ListPuntosPagosAtencion by centro, and tapping a row centres the map on that place with
 * a 500 m radius. OnAppearing centres the map on PosicionActual once if it is set, otherwise on
 * the shared MainViewModel position. The rows of the two place lists are built in code by
 * FilaPunto, which both their templates share.
 */
using SelteVex.Converters;
using SelteVex.CustomRenderers;
using SelteVex.Helpers;
using SelteVex.Model;
using SelteVex.ViewModel;
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoYAtencionPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor with MainMap and used as BindingContext; the same instance is
        /// handed to the filter and list pages, so their changes act on this page's data.
        /// </summary>
        PuntosPagoYAtencionViewModel ppavm;
        /// <summary>
        /// Set from outside the page; OnAppearing treats a zero latitude or zero longitude as
        /// unset, centres on it once, then resets it to (0, 0).
        /// </summary>
        public Position PosicionActual;
        /// <summary>
        /// Shared instance from GetInstance; its Posicion is the fallback centre when
        /// PosicionActual is unset.
        /// </summary>
        MainViewModel mainViewModel;
        /// <summary>
        /// Set to true by the back-button branch and by OnDisappearing when this page is last in
        /// the navigation stack or the stack is empty.
        /// </summary>
        public bool _canClose;

        #region VARIABLES
        /// <summary>
        /// False while the filter page push is awaited, so a second tap in that time pushes no
        /// second page; set back to true once PushAsync completes.
        /// </summary>
        bool isFiltro = true;
        /// <summary>
        /// Same guard as isFiltro, for the list page push.
        /// </summary>
        bool isListar = true;
        #endregion

        #region CONTROLES (InitializeComponent, en PuntosPagoYAtencionPage.g.cs, los asigna)
        /// <summary>
        /// Filled by InitializeComponent, or by __InitComponentRuntime, from the XAML names; until
        /// then each is null.
        /// </summary>
        private AbsoluteLayout Main;
        private StackLayout main;
        private CustomMap MainMap;
        private Grid PuntosBuscarItemX;
        private StackLayout MenuPiePag;
        private StackLayout PanelList;
        private ListView ListaDirecciones;
        private ListView PuntosBuscarItem;
        private ListView ListaDireccionesBusqueda;
        #endregion

        public PuntosPagoYAtencionPage()
        {
            // Must run before the view model is built, since MainMap is passed to it and would
            // still be null before this call.
            InitializeComponent();

            mainViewModel = MainViewModel.GetInstance();
            ppavm = new PuntosPagoYAtencionViewModel(MainMap);
            this.BindingContext = ppavm;

            // Hide default page navigation bar
            if (Device.RuntimePlatform != Device.iOS)
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            else
                this.Title = string.Empty;
        }

        /// <summary>
        /// Builds one CustomPin per item and adds it to both MainMap.Pins and a fresh CustomPins
        /// list; Pins is not cleared, so each call appends to it. Url carries horario and Id
        /// carries centro.
        /// </summary>
        private void LoadPinsToMap()
        {
            MainMap.CustomPins = new List<CustomPin>();
            foreach (var item in ppavm.ListPuntosPagosAtencion)
            {
                var pin = new CustomPin
                {
                    Address = item.direccion,
                    Id = item.centro,
                    Position = new Position(Convert.ToDouble(item.latitud), Convert.ToDouble(item.longitud)),
                    Url = item.horario,
                    Type = PinType.Place,
                    Label = item.CentroCiudad,
                    EsPuntoPago = item.cd_PuntoPago
                };
                MainMap.Pins.Add(pin);
                MainMap.CustomPins.Add(pin);
            }
        }

        /// <summary>
        /// Empty text restores the full list and hides the results; other text keeps items whose
        /// centro contains it in any case, e.g. "nor" matches "Centro Norte", and shows the results
        /// only when at least one matches.
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion;
                ListaDireccionesBusqueda.IsVisible = false;
            }
            else
            {
                // A deferred query, evaluated again by the list whenever it reads its items; the
                // ToList below runs the same match separately only to count it.
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0);

                var results = ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

                if (results.Count() == 0)
                {
                    ListaDireccionesBusqueda.IsVisible = false;
                }
                else
                {
                    ListaDireccionesBusqueda.IsVisible = true;
                }
            }
        }

        public async void Handle_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With App.ContadorMenuHamburguesa above 1 the page pops itself and returns true, which
        /// tells the platform the back press is handled; otherwise the default back behaviour runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (App.ContadorMenuHamburguesa > 1)
            {
                ShowExitDialog();
                return _canClose = true;
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Forwards the event unchanged to the view model's method of the same name.
        /// </summary>
        public void PositionOnMap(object sender, EventArgs e)
        {
            ppavm.PositionOnMap(sender, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // A panel offset above zero is left alone, so later size changes do not move it back
            // to half the height.
            base.OnSizeAllocated(width, height);
            // The first OnAppearing comes before the first layout, while main.Height is still -1:
            // the panel gets its starting place once the page has its size.
            if (PanelList.TranslationY <= 0)
                PanelList.TranslationY = main.Height / 2;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // On the first appearance main.Height is -1, so this gives -0.5, which OnSizeAllocated
            // then replaces; on a later visit with an 800-high layout the panel starts 400 down.
            PanelList.TranslationY = main.Height / 2;

            try
            {
                // PosicionActual wins over the shared position; resetting it means the next
                // appearance falls back to mainViewModel.Posicion unless it is set again.
                if (PosicionActual.Latitude != 0 && PosicionActual.Longitude != 0)
                {
                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(PosicionActual.Latitude, PosicionActual.Longitude), Distance.FromMeters(500)));

                    PosicionActual = new Position(0, 0);
                }
                else if (mainViewModel.Posicion != null)
                {
                    // Used only when PosicionActual is unset and this position is not null; its
                    // latitude and longitude are copied into a map Position.
                    var currenPositionGeo = mainViewModel.Posicion;
                    var position = new Position(currenPositionGeo.Latitude, currenPositionGeo.Longitude);

                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(position.Latitude, position.Longitude), Distance.FromMeters(500)));
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {

            }
        }

        /// <summary>
        /// The tapped item is cast to CoordenadaResponse, so the list's items must be of that type;
        /// the map is centred on it with a 500 m radius.
        /// </summary>
        private void ListaDirecciones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (CoordenadaResponse)e.Item;

            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(item.latitud, item.longitud), Distance.FromMeters(500)));
        }

        private void ListaDireccionesBusqueda_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (CoordenadaResponse)e.Item;

            // The results list is hidden before the map moves, so it no longer covers the map.
            ListaDireccionesBusqueda.IsVisible = false;

            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(item.latitud, item.longitud), Distance.FromMeters(500)));
        }

        /// <summary>
        /// Each category toggle follows one pattern: opacity 1 means shown, so a tap dims the icon
        /// to 0.3 and calls RedrawPinsOnMap with the category code and false; any other opacity is
        /// set back to 1 and redrawn with true.
        /// </summary>
        private void TapGestureRecognizer_DaviviendaTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadDavivienda == 1)
            {
                ppavm.OpacidadDavivienda = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "6", false);
            }
            else
            {
                ppavm.OpacidadDavivienda = 1;
                ppavm.RedrawPinsOnMap(MainMap, "6", true);
            }
        }

        /// <summary>
        /// Same toggle pattern with category code "4".
        /// </summary>
        private void TapGestureRecognizer_BancolombiaTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadBancolombia == 1)
            {
                ppavm.OpacidadBancolombia = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "4", false);
            }
            else
            {
                ppavm.OpacidadBancolombia = 1;
                ppavm.RedrawPinsOnMap(MainMap, "4", true);
            }
        }

        /// <summary>
        /// Same toggle pattern with category code "3".
        /// </summary>
        private void TapGestureRecognizer_BalotoTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadBaloto == 1)
            {
                ppavm.OpacidadBaloto = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "3", false);
            }
            else
            {
                ppavm.OpacidadBaloto = 1;
                ppavm.RedrawPinsOnMap(MainMap, "3", true);
            }
        }

        /// <summary>
        /// Same toggle pattern with category code "5".
        /// </summary>
        private void TapGestureRecognizer_TodopagoTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadTodopago == 1)
            {
                ppavm.OpacidadTodopago = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "5", false);
            }
            else
            {
                ppavm.OpacidadTodopago = 1;
                ppavm.RedrawPinsOnMap(MainMap, "5", true);
            }
        }

        /// <summary>
        /// Same toggle pattern with category code "2".
        /// </summary>
        private void TapGestureRecognizer_EfectyTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadEfecty == 1)
            {
                ppavm.OpacidadEfecty = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "2", false);
            }
            else
            {
                ppavm.OpacidadEfecty = 1;
                ppavm.RedrawPinsOnMap(MainMap, "2", true);
            }
        }

        /// <summary>
        /// Same toggle pattern with category code "1".
        /// </summary>
        private void TapGestureRecognizer_SupergirosTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadSupergiros == 1)
            {
                ppavm.OpacidadSupergiros = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "1", false);
            }
            else
            {
                ppavm.OpacidadSupergiros = 1;
                ppavm.RedrawPinsOnMap(MainMap, "1", true);
            }
        }

        private async void ShowExitDialog()
        {
            // Runs as async void, so OnBackButtonPressed returns true without waiting for the pop
            // to finish.
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // An empty stack falls back to this page, so _canClose is also set when no page is
            // left.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// Flips the search panel's visibility in the view model on each tap.
        /// </summary>
        private void PuntosBuscar_TapGes(object sender, EventArgs e)
        {
            if (!ppavm.IsVisiblePuntosBuscar)
            {
                ppavm.IsVisiblePuntosBuscar = true;                
            }
            else
            {
                ppavm.IsVisiblePuntosBuscar = false;
            }
        }

        private async void PuntosFiltroTapGes(object sender, EventArgs e)
        {
            if (isFiltro)
            {
                isFiltro = false;
                // The search panel is closed before the push so it is not left open when the user
                // comes back.
                ppavm.IsVisiblePuntosBuscar = false;
                await Navigation.PushAsync(new PuntosPagoFiltrarPage(this, ppavm));
                isFiltro = true;
            }
        }

        private async void PuntosListaTapGes(object sender, EventArgs e)
        {
            if (isListar)
            {
                isListar = false;
                ppavm.IsVisiblePuntosBuscar = false;
                // Passes this page and its view model, as the filter push does, so the list page
                // works on the same data.
                await Navigation.PushAsync(new PuntosPagoListarPage(this, ppavm));
                isListar = true;
            }
        }

        /// <summary>
        /// InitializeComponent llega aquí solo cuando un previsualizador de XAML da el contenido.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Loads the XAML, then looks up each control by its x:Name; a name that differs from
            // the XAML leaves its field null.
            this.LoadFromXaml(typeof(PuntosPagoYAtencionPage));
            Main = this.FindByName<AbsoluteLayout>("Main");
            main = this.FindByName<StackLayout>("main");
            MainMap = this.FindByName<CustomMap>("MainMap");
            PuntosBuscarItemX = this.FindByName<Grid>("PuntosBuscarItemX");
            MenuPiePag = this.FindByName<StackLayout>("MenuPiePag");
            PanelList = this.FindByName<StackLayout>("PanelList");
            ListaDirecciones = this.FindByName<ListView>("ListaDirecciones");
            PuntosBuscarItem = this.FindByName<ListView>("PuntosBuscarItem");
            ListaDireccionesBusqueda = this.FindByName<ListView>("ListaDireccionesBusqueda");
        }

        /// <summary>
        /// A place row of ListaDirecciones and ListaDireccionesBusqueda: four columns (type icon, text,
        /// "Ir" label, go icon) and four auto rows (town, kind, address, hours). The town and "Ir" take
        /// colorCiudad, the other texts colorTexto. Each call yields new controls and converters.
        /// </summary>
        static Grid FilaPunto(PuntosPagoYAtencionPage root, Color colorCiudad, Color colorTexto)
        {
            var grid = new Grid();
            // Fixed columns take 30 + 15 + 30 = 75, so on a 360-wide row the text column gets 285.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imagenTipo = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Aspect = Aspect.AspectFit
            };
            Grid.SetColumn(imagenTipo, 0);
            Grid.SetRow(imagenTipo, 0);
            // Spanning the four text rows keeps the type icon beside the whole entry.
            Grid.SetRowSpan(imagenTipo, 4);
            // The place's cd_PuntoPago value is turned into the type icon by a converter; each row
            // gets its own converter instance.
            imagenTipo.SetBinding(Image.SourceProperty, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToImagenConverter()));
            grid.Children.Add(imagenTipo);

            // Every text label goes in column 1, the star column, so long addresses or hours take
            // the remaining width between the fixed columns.
            Label CrearEtiqueta(int fila, Binding enlace, Color color)
            {
                var etiqueta = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    TextColor = color
                };
                Grid.SetColumn(etiqueta, 1);
                Grid.SetRow(etiqueta, fila);
                etiqueta.SetBinding(Label.TextProperty, enlace);
                return etiqueta;
            }

            grid.Children.Add(CrearEtiqueta(0, new Binding("CentroCiudad"), colorCiudad));
            grid.Children.Add(CrearEtiqueta(1, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToStringConverter()), colorTexto));
            grid.Children.Add(CrearEtiqueta(2, new Binding("direccion"), colorTexto));
            grid.Children.Add(CrearEtiqueta(3, new Binding("horario"), colorTexto));

            // Spans all four rows and is centred vertically, so the "Ir" text sits midway beside
            // the entry.
            var labelIr = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = "Ir",
                VerticalOptions = LayoutOptions.Center,
                TextColor = colorCiudad,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(labelIr, 2);
            Grid.SetRow(labelIr, 0);
            Grid.SetRowSpan(labelIr, 4);
            grid.Children.Add(labelIr);

            // The go icon comes from a bundled file named ic_ir and, like the type icon, spans all
            // four rows.
            var imagenIr = new Image
            {
                Source = ImageSource.FromFile("ic_ir"),
                WidthRequest = 30,
                HeightRequest = 30,
                Aspect = Aspect.AspectFit
            };
            Grid.SetColumn(imagenIr, 3);
            Grid.SetRow(imagenIr, 0);
            Grid.SetRowSpan(imagenIr, 4);
            var tapIr = new TapGestureRecognizer();
            // The row's BindingContext is the place item, so the command is looked up on the
            // list's context (the page's view model) through ListaDirecciones, which
            // InitializeComponent assigns before any row is built.
            tapIr.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapImageCommand", source: root.ListaDirecciones));
            // "." passes the row's own place item to TapImageCommand.
            tapIr.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            imagenIr.GestureRecognizers.Add(tapIr);
            grid.Children.Add(imagenIr);

            return grid;
        }

        /// <summary>
        /// Plantilla de las filas de ListaDirecciones (InitializeComponent la crea).
        /// </summary>
        internal sealed class ListaDireccionesTemplate
        {
            /// <summary>
            /// root must be set before LoadDataTemplate runs, because FilaPunto reads
            /// root.ListaDirecciones to bind the go command.
            /// </summary>
            internal object[] parentValues;
            internal PuntosPagoYAtencionPage root;

            /// <summary>
            /// Builds one list row; returned as object so it can serve as a DataTemplate factory.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Town name and "Ir" in navy, the other three texts in grey.
                return new ViewCell { View = FilaPunto(root, Color.Navy, Color.Gray) };
            }
        }

        /// <summary>
        /// Plantilla de las filas de PuntosBuscarItem (InitializeComponent la crea).
        /// </summary>
        internal sealed class PuntosBuscarItemTemplate
        {
            internal object[] parentValues;
            internal PuntosPagoYAtencionPage root;

            /// <summary>
            /// Fila de "¿Qué buscas?": imagen y texto del GenericMenuItem; tocarla ejecuta PuntosBuscarItemCommand.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // A single 30-high row with a 30-wide icon column and a star column for the text.
                Grid itemView = new Grid
                {
                    ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength (30, GridUnitType.Absolute) },
                                new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                            },
                    RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength (30, GridUnitType.Absolute) },
                            }
                };
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                // As in FilaPunto, the command is found on the list's BindingContext, while "."
                // passes the tapped menu item as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PuntosBuscarItemCommand", source: root.PuntosBuscarItem));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemView.GestureRecognizers.Add(tapGesture);
                itemView.Children.Add(new Image { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 0, 0);
                // Index 0 is the image because it is added first and the label second; changing
                // that order would bind these properties to the wrong controls.
                itemView.Children[0].SetBinding(Image.SourceProperty, "imagen");
                itemView.Children.Add(new Label { FontSize = 14, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromRgb(59, 99, 159) }, 1, 0);
                itemView.Children[1].SetBinding(Label.TextProperty, "texto");
                return new ViewCell { View = itemView };
            }
        }


        /// <summary>
        /// Plantilla de las filas de ListaDireccionesBusqueda (InitializeComponent la crea).
        /// </summary>
        internal sealed class ListaDireccionesBusquedaTemplate
        {
            internal object[] parentValues;
            internal PuntosPagoYAtencionPage root;

            /// <summary>
            /// Builds the cell for each place found: the row of ListaDirecciones in one grey, with a
            /// thin separator row under it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var colorTexto = Color.FromRgb(85, 86, 85);
                // The same grey is passed for both colours, so the town and "Ir" match the other
                // texts.
                var grid = FilaPunto(root, colorTexto, colorTexto);
                // Added after FilaPunto's four auto rows, so it becomes row 4, the one the
                // separator is placed in.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.45) });

                var separador = new BoxView { BackgroundColor = Color.FromRgb(154, 192, 113) };
                Grid.SetColumn(separador, 0);
                Grid.SetRow(separador, 4);
                // Spans all four columns so the separator runs the full width under the entry.
                Grid.SetColumnSpan(separador, 4);
                grid.Children.Add(separador);

                return new ViewCell { View = grid };
            }
        }
    }
}
