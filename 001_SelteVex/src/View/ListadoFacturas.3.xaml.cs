using SelteVex.Model;
using SelteVex.ViewModel;
using SelteVex.FunctionSelect.Sqlite;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FilePicker;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFacturas : ContentPage
    {
        int actualizar = 0;
        FacturasViewModel vm;
        ListadoDocumentoHistoricoViewModel vmh;
        ListadoFacturaConsolidado vmc;
        public ListadoFacturas()
        {
            InitializeComponent();

            // The list is filled here only when the stored schema version already matches the app
            // version. Otherwise OnAppearing runs the migrations first and then fills it, so no
            // view model is built over tables that still lack the new columns.
            if (Preferences.Get("Version", 0) == Preferences.Get("VersionActual", 0)) 
            {
                llenar();
            }
        }

        /// <summary>
        /// Builds all three view models but binds only one of them. The "FC" preference chooses
        /// between the per-bill view and the consolidated-bill view. Title, binding context and the
        /// visibility of the filter controls must always be switched together.
        /// </summary>
        public void llenar() 
        {
            vm = new FacturasViewModel(this);
            vmh = new ListadoDocumentoHistoricoViewModel(this);
            vmc = new ListadoFacturaConsolidado(this);

            if (Preferences.Get("FC", false) == false)
            {
                this.CamposOcultosEnDoc();
                this.Title = "Facturas";
                this.BindingContext = vm;
                
            }
            else
            {
                this.CamposOcultosEnHist();
                this.Title = "Factura Consolidada";
                this.BindingContext = vmc;
            }
        }
        /// <summary>
        /// These are the layout settings for the per-bill view. They undo every setting that
        /// CamposOcultosEnHist changes, so the page can switch between views without being rebuilt.
        /// </summary>
        public void CamposOcultosEnDoc()
        {
            LblDocumentoTipo.IsVisible = true;
            LblDocumentoEstado.IsVisible = true;
            LblDocumentoEstado.IsVisible = true;
            PickerEstado.IsVisible = true;
            LblEstado.IsVisible = true;
            BtnFiltrar.IsVisible = true;
            BtnVolverMenu.IsVisible = true;
            LblEmpresa.IsVisible = true;
            LblBuscador.HorizontalOptions = LayoutOptions.Start;
            // -1 resets the width request, so the label sizes itself to its text again.
            LblBuscador.WidthRequest = -1;
            PickerEmpresa.WidthRequest = 170;

        }

        /// <summary>
        /// These are the layout settings for the consolidated view. The filters are hidden, and the
        /// search label and document-type picker get fixed widths so they stay centred.
        /// </summary>
        public void CamposOcultosEnHist()
        {
            LblDocumentoTipo.IsVisible = false;
            LblDocumentoEstado.IsVisible = false;
            LblDocumentoEstado.IsVisible = false;
            PickerEstado.IsVisible = false;
            LblEstado.IsVisible = false;
            BtnFiltrar.IsVisible = false;
            BtnVolverMenu.IsVisible = false;
            LblEmpresa.IsVisible = false;
            LblBuscador.HorizontalOptions = LayoutOptions.Center;
            LblBuscador.WidthRequest = 200;
            PickerTipoDocumento.WidthRequest = 200;

        }

        /// <summary>
        /// Runs on every appearance, not only the first. The migrations, the data load and the item
        /// template are all evaluated again each time the page is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var listar = new ListarFacturas(this);
            // A stored version that differs from the running version means the local databases may
            // still have the old schema. Actualizador must run before llenar, because llenar
            // creates view models that read those tables.
            if (Preferences.Get("Version", 0) != Preferences.Get("VersionActual", 0))
            {
                Actualizador();
                llenar();
            }
            // "Modo" false loads the bills online. Any other value reads them from the local
            // offline store.
            if (Preferences.Get("Modo", false) == false)
            {
                listar.ListarFacturasConsulta();
            }
            else 
            {
                listar.ListarFacturasConsultaOfflike();
            }
            // The item template is rebuilt to match the current view. Each branch registers its
            // own commands, and a cell's controls bind only to properties of the row item.
            if (Preferences.Get("FC", true) == false)
            {
                // This is the per-bill template. Each row has a selection switch, the bill data,
                // and the pay, PDF and payment-slip icons.
                lvFacturas.ItemTemplate = new DataTemplate(() =>
                {
                    var converter = new Converters.FilaToColorConverter();

                    var swSeleccionarFactura = new Switch();
                    // The two-way binding writes the switch state back to the row's "Seleccionado"
                    // property. This keeps the selection when cells are recycled while scrolling.
                    swSeleccionarFactura.SetBinding(Switch.IsToggledProperty, "Seleccionado", BindingMode.TwoWay);
                    swSeleccionarFactura.SetValue(Grid.ColumnProperty, 0);
                    swSeleccionarFactura.SetValue(Grid.RowProperty, 0);
                    // The switch spans all six rows, so it sits vertically centred beside the
                    // whole bill block.
                    swSeleccionarFactura.SetValue(Grid.RowSpanProperty, 6);
                    // The converter turns the bill's "Estado" into the enabled flag, so rows whose
                    // state the converter maps to false cannot be selected for payment.
                    swSeleccionarFactura.SetBinding(Switch.IsEnabledProperty, new Binding("Estado", converter: new Converters.EstadoToBooleanConverter()));
                    swSeleccionarFactura.VerticalOptions = LayoutOptions.Center;
                    // Each toggle updates the running total and the list of selected NICs through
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
                    // The due date is shown as day-month-year with two-digit day and month and a
                    // four-digit year.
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
                    estadotipo.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

                    var pseImg = new Image
                    {
                        Source = ImageSource.FromFile("PSE.png"),
                        HeightRequest = 20,
                        WidthRequest = 20
                    };

                    // The pay icon uses the same "Estado" converter as the switch, so only rows
                    // that can be selected also show the pay action.
                    pseImg.SetBinding(Image.IsVisibleProperty, new Binding("Estado", converter: new Converters.EstadoToBooleanConverter()));
                    pseImg.SetValue(Grid.ColumnSpanProperty, 2);
                    pseImg.SetValue(Grid.ColumnProperty, 3);
                    pseImg.SetValue(Grid.RowProperty, 0);
                    pseImg.SetValue(Grid.RowSpanProperty, 3);
                    TapGestureRecognizer pseTap = new TapGestureRecognizer();
                    // The cell's BindingContext is the bill item, so the command is taken from
                    // MyListView's BindingContext, which is the page view model. The parameter "."
                    // passes the whole bill item to the command.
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
                    // The PDF icon's visibility depends on "TipoDocumento", not on "Estado".
                    vpfImg.SetBinding(Image.IsVisibleProperty, new Binding("TipoDocumento", converter: new Converters.EstadoMoraToBooleanConverter()));
                    TapGestureRecognizer vpfTap = new TapGestureRecognizer();
                    vpfTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescargarPdfCommand", source: MyListView));
                    vpfTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    vpfImg.GestureRecognizers.Add(vpfTap);

                    // The payment-slip icon has no visibility binding, so it is shown on every
                    // row.
                    var cbImg = new Image
                    {
                        Source = ImageSource.FromFile("Codigo_Barra.png"),
                        HeightRequest = 20,
                        WidthRequest = 20
                    };
                    cbImg.SetValue(Grid.ColumnProperty, 4);
                    cbImg.SetValue(Grid.RowProperty, 3);
                    cbImg.SetValue(Grid.RowSpanProperty, 3);
                    TapGestureRecognizer cbTap = new TapGestureRecognizer();
                    cbTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescargarVolantePagoCommand", source: MyListView));
                    cbTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    cbImg.GestureRecognizers.Add(cbTap);

                    // Children entries are written as { view, column, row }. The layout has five
                    // columns: the switch (Auto), two equal data columns, and two fixed 30-unit
                    // icon columns. It has six rows of 20 units each, so the block is 120 units
                    // high before the padding of 5 on each side.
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

                    // The coloured background is a separate view behind the content, with 0.4
                    // opacity. This tints the row by "Fila" without fading the labels and icons
                    // above it.
                    var fondo = new ContentView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Opacity = 0.4
                    };
                    fondo.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Fila", converter: converter));

                    // Children of a Grid without row or column settings overlap. Here fondo is
                    // listed first, so it is drawn underneath the StackLayout.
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
                    // The name scope lets SwSeleccionarFactura find this row's NIC and value
                    // labels by name from the cell. The three names registered here must match the
                    // ones looked up there.
                    Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                    Xamarin.Forms.Internals.NameScope.SetNameScope(viewCell, nameScope);
                    nameScope.RegisterName("swSeleccionarFactura", swSeleccionarFactura);
                    nameScope.RegisterName("NIC", txtNicData);
                    nameScope.RegisterName("ValorString", txtValorData);
                    return viewCell;
                });
            }
            else
            {
                // This is the consolidated-bill template. It shows only the number and value, with
                // the PSE-HTML and PDF actions. It has no selection switch, so
                // SwSeleccionarFactura is never attached in this view.
                lvFacturas.ItemTemplate = new DataTemplate(() =>
                {
                    var converter = new Converters.FilaToColorConverter();

                    var txtNumero = new Label();
                    txtNumero.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
                    txtNumero.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
                    txtNumero.SetValue(Grid.ColumnProperty, 0);
                    txtNumero.SetValue(Grid.RowProperty, 0);
                    txtNumero.TextColor = Color.FromRgb(15, 110, 184);

                    var txtValor = new Label();
                    txtValor.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));
                    txtValor.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
                    txtValor.SetValue(Grid.ColumnProperty, 0);
                    txtValor.SetValue(Grid.RowProperty, 2);
                    txtValor.TextColor = Color.FromRgb(15, 110, 184);

                    var txtNumeroData = new Label();
                    txtNumeroData.SetBinding(Label.TextProperty, "NumeroFactura");
                    txtNumeroData.SetValue(Grid.ColumnProperty, 0);
                    txtNumeroData.SetValue(Grid.RowProperty, 1);
                    txtNumeroData.TextColor = Color.FromRgb(15, 110, 184);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        txtNumeroData.SetValue(Label.FontSizeProperty, 11);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        txtNumeroData.SetValue(Label.FontSizeProperty, 10);
                    }


                    var txtValorData = new Label();
                    txtValorData.SetBinding(Label.TextProperty, "ValorString");
                    txtValorData.SetValue(Grid.ColumnProperty, 0);
                    txtValorData.SetValue(Grid.RowProperty, 3);
                    txtValorData.SetValue(Grid.ColumnSpanProperty, 2);
                    txtValorData.TextColor = Color.FromRgb(15, 110, 184);

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        txtValorData.SetValue(Label.FontSizeProperty, 10);

                    }

                    var pseImg = new Image
                    {
                        Source = ImageSource.FromFile("PSE.png"),
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 20,
                        WidthRequest = 20
                    };

                    // Both icons here depend on "TipoDocumento" through the same converter, so
                    // they are shown or hidden together.
                    pseImg.SetBinding(Image.IsVisibleProperty, new Binding("TipoDocumento", converter: new Converters.TipoDocumentoToBooleanConverter()));
                    pseImg.SetValue(Grid.ColumnSpanProperty, 2);
                    pseImg.SetValue(Grid.ColumnProperty, 3);
                    pseImg.SetValue(Grid.RowProperty, 0);
                    pseImg.SetValue(Grid.RowSpanProperty, 3);
                    pseImg.SetValue(Grid.VerticalOptionsProperty, LayoutOptions.Center);
                    TapGestureRecognizer pseTap = new TapGestureRecognizer();
                    // This view uses GenerarHtmlPseCommand instead of PagarCommand. The view model
                    // bound in this view must expose that command.
                    pseTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GenerarHtmlPseCommand", source: MyListView));
                    pseTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    pseImg.GestureRecognizers.Add(pseTap);

                    var vpfImg = new Image
                    {
                        Source = ImageSource.FromFile("VerPdf1.png"),
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 20,
                        WidthRequest = 20
                    };

                    vpfImg.SetBinding(Image.IsVisibleProperty, new Binding("TipoDocumento", converter: new Converters.TipoDocumentoToBooleanConverter()));
                    vpfImg.SetValue(Grid.ColumnProperty, 3);
                    vpfImg.SetValue(Grid.RowProperty, 3);
                    vpfImg.SetValue(Grid.RowSpanProperty, 3);
                    TapGestureRecognizer vpfTap = new TapGestureRecognizer();
                    vpfTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DescargarPdfCommand", source: MyListView));
                    vpfTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    vpfImg.GestureRecognizers.Add(vpfTap);

                    // Layout of four columns (Auto, Star, 30, 30) and four rows. The first row is
                    // 25 units high and the others are 20.
                    var grid = new Grid
                    {
                        ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(0,GridUnitType.Auto)},
                    new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition{Width = new GridLength(30,GridUnitType.Absolute)},
                    new ColumnDefinition{Width = new GridLength(30,GridUnitType.Absolute)}
                },
                        RowDefinitions =
                {
                        new RowDefinition{Height = new GridLength(25,GridUnitType.Absolute)},
                        new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                        new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)},
                        new RowDefinition{Height = new GridLength(20,GridUnitType.Absolute)}
                },

                        Children = {
                    {txtNumero,0,0},
                    {txtValor,0,2},
                    { txtNumeroData,0,1},
                    {txtValorData, 0,3},
                    {pseImg,2,0},
                    {vpfImg,3,0}
                        }
                    };

                    var frame = new Frame
                    {
                        BorderColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = grid,
                    };
                    frame.SetBinding(Frame.BackgroundColorProperty, new Binding("Fila", converter: converter));
                    // Opacity on the Frame also applies to its content, so here the whole row,
                    // text included, is drawn at 0.4 over the black background.
                    frame.SetValue(Frame.OpacityProperty, 0.4);

                    var viewCell = new ViewCell
                    {
                        View = new ContentView
                        {
                            BackgroundColor = Color.Black,
                            Opacity = 1,
                            Padding = 5,
                            Content = frame
                        }
                    };
                    return viewCell;
                });
            }
        }

        /// <summary>
        /// Applies the schema changes to the local databases that the stored version has not yet
        /// received. The "actualizar" field makes this run at most once per page instance, even
        /// though OnAppearing can call it several times.
        /// </summary>
        private void Actualizador()
        {
            if (actualizar == 0)
            {
                actualizar = 1;
                // If the stored version already matches the app version, the field is still set to
                // 1 and nothing is altered.
                if (Preferences.Get("Version", 0) == Preferences.Get("VersionActual", 0))
                {
                    return;
                }
                // The thresholds run independently and from low to high, so an older install gets
                // every later step as well. For example, a stored version of 239 runs
                // offLineDocumentoHistorico and offLineFacturasConsolidadas but skips the earlier
                // steps. A stored version of 10 or less runs all six.
                if (Preferences.Get("Version", 0) <= 10)
                {
                    this.camposFactura();
                }
                if (Preferences.Get("Version", 0) <= 11)
                {
                    this.camposFacturas();
                }
                if (Preferences.Get("Version", 0) <= 15)
                {
                    this.tipodocumento();
                }
                if (Preferences.Get("Version", 0) <= 238)
                {
                    this.offLineDocumento();
                }

                if (Preferences.Get("Version", 0) <= 239)
                {
                    this.offLineDocumentoHistorico();
                }
                if (Preferences.Get("Version", 0) <= 240)
                {
                    this.offLineFacturasConsolidadas();
                }
                // This step has no version check, so it runs on every version change, not only
                // once.
                this.varRegistroSync();

                // Recording the running version is the last step. If one of the calls above
                // throws, this line is not reached, and the steps are tried again on the next
                // attempt.
                Preferences.Set("Version", Preferences.Get("VersionActual", 0));
            }
        }

        /// <summary>
        /// Keeps vm.TotalSeleccionado and vm.NICSSeleccionados in step with the switches. It acts
        /// only when the "UserType" preference is 1. For any other user type, toggling changes
        /// nothing here.
        /// </summary>
        private async void SwSeleccionarFactura(object sender, ToggledEventArgs e)
        {

            if (Preferences.Get("UserType", 0) == 1)
            {
                var swTemp = sender as Switch;
                // Goes up four parents: grid, StackLayout, outer Grid, then ViewCell. This depends
                // on the exact nesting built in the per-bill template. Any extra or removed layout
                // level makes the cast yield null.
                var viewCell = swTemp.Parent.Parent.Parent.Parent as ViewCell;
                var NIC = Xamarin.Forms.Internals.NameScope.GetNameScope(viewCell).FindByName("NIC") as Label;
                var ValorString = Xamarin.Forms.Internals.NameScope.GetNameScope(viewCell).FindByName("ValorString") as Label;

                // A NIC label with no text is taken as data that this app version cannot handle.
                // The user is told to update, and nothing is added to the selection.
                if (NIC.Text != null)
                {
                    switch (e.Value)
                    {
                        case true:
                            // The value is parsed from the displayed "ValorString" text, so that
                            // text must be parseable by double.Parse under the current culture.
                            // Turning on a switch adds the value and turning it off subtracts it.
                            // For example, toggling bills of 1200 and 800 on gives 2000, and then
                            // toggling the 800 bill off gives 1200.
                            vm.TotalSeleccionado = vm.TotalSeleccionado + double.Parse(ValorString.Text);
                            // A list allows the same NIC more than once. Remove deletes only the
                            // first match.
                            vm.NICSSeleccionados.Add(NIC.Text);
                            break;
                        case false:
                            vm.TotalSeleccionado = vm.TotalSeleccionado - double.Parse(ValorString.Text);
                            vm.NICSSeleccionados.Remove(NIC.Text);
                            break;
                    }
                }
                else
                {
                    await DisplayAlert("Factura Consolidada", "Debe actualizar la aplicación ", "Ok");
                }
            }
        }

        public void camposFactura()
        {
            this._camposFactura();
        }
        public void camposFacturas()
        {
            this._camposFacturas();
        }
        /// <summary>
        /// SQLite allows adding a NOT NULL column only with a default. Existing bills therefore get
        /// TipoDocumento 0.
        /// </summary>
        public void tipodocumento()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                // ADD COLUMN fails if the column already exists. For that reason each migration
                // must run only under its version threshold and not a second time.
                db.Execute("ALTER TABLE TBFactura ADD COLUMN TipoDocumento INTEGER DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");
        }

        /// <summary>
        /// These offline-sync columns default to NULL, so rows already stored have no sync state
        /// until they are written again.
        /// </summary>
        public void offLineFacturasConsolidadas()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN EstadoSync INTEGER DEFAULT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN DetalleComprobante VARCHAR DEFAULT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN Paso INTEGER DEFAULT NULL");
            }, "DO_FacturaConsolidada.db3");
        }

        public void offLineDocumento()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN EstadoSync INTEGER DEFAULT NULL");
                db.Execute("ALTER TABLE TBFactura ADD COLUMN DetalleComprobante VARCHAR DEFAULT NULL");
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Paso INTEGER DEFAULT NULL");
            }, "DO_Documentos_antioquia.db3");
        }

        public void offLineDocumentoHistorico()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN EstadoSync INTEGER DEFAULT NULL");
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN DetalleComprobante VARCHAR DEFAULT NULL");
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Paso INTEGER DEFAULT NULL");
            }, "DO_Historicos_antioquia.db3");
        }
        /// <summary>
        /// Existing rows in TBVariables get IdFila 0.
        /// </summary>
        public void varRegistroSync()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBVariables ADD COLUMN IdFila INTEGER DEFAULT 0");
            }, "DO_Usuarios_antioquia.db3");
        }


        /// <summary>
        /// The monetary columns are NOT NULL with default 0. Existing consolidated rows read as
        /// zero amounts until they are refreshed. The two Fid columns start as NULL.
        /// </summary>
        protected void _camposFactura()
        {
            SelteVex.FunctionSelect.Sqlite.SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN Descuentos FLOAT DEFAULT 0 NOT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN OtrosCargos FLOAT DEFAULT 0 NOT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN Intereses FLOAT DEFAULT 0 NOT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN Refeneciacion FLOAT DEFAULT 0 NOT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN TotalizarComprobante FLOAT DEFAULT 0 NOT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN FidConsolidado VARCHAR DEFAULT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN FidEmpresas VARCHAR DEFAULT NULL");
                db.Execute("ALTER TABLE TbConsolidado ADD COLUMN Periodicidad INTEGER DEFAULT 0 NOT NULL");

            }, "DO_FacturaConsolidada.db3");
        }

        /// <summary>
        /// Each ALTER statement is passed in its own AccessTable call on the named database file.
        /// The bill table and the history table receive the same set of new columns in their own
        /// files.
        /// </summary>
        protected void _camposFacturas()
        {
            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Responsable INTEGER DEFAULT 0 NOT NULL");

            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Propietario INTEGER DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Descuentos FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN OtrosCargos FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Intereses FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN Refeneciacion FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN TotalizarComprobante FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFactura ADD COLUMN DetalleTBFactura VARCHAR DEFAULT NULL");
            }, "DO_Documentos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Responsable INTEGER DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Propietario INTEGER DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Descuentos  FLOAT DEFAULT 0 NOT NULL");

            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN OtrosCargos FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Intereses FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN Refeneciacion FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

            SqliteFunctions.AccessTable(db => {
                db.Execute("ALTER TABLE TBFacturaHistorico ADD COLUMN TotalizarComprobante FLOAT DEFAULT 0 NOT NULL");
            }, "DO_Historicos_antioquia.db3");

        }
    }
}
