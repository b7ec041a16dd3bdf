using SelteVex.Class;
using SelteVex.Converters;
using SelteVex.View;
using Microsoft.AppCenter;
using Plugin.Geolocator;
using System.Net.Http;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoYAtencionPage : ContentPage
    {
        /// <summary>
        /// Builds the cell for each place in the list. The grid has four columns (type icon, text,
        /// "Ir" label, go icon) and five rows: four text rows plus a thin separator row.
        /// </summary>
        private DataTemplate CrearPlantillaPunto()
        {
            // The factory runs once per created cell, so every cell gets its own grid, labels and
            // converter instances.
            return new DataTemplate(() =>
            {
                var colorTexto = Color.FromRgb(85, 86, 85);
                var tamanoPequeno = Device.GetNamedSize(NamedSize.Small, typeof(Label));

                var grid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Fixed 2.45 height gives the separator line its thickness; the four text rows
                // above size to their content.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.45) });

                var imagenTipo = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Aspect = Aspect.AspectFit
                };
                imagenTipo.SetBinding(Image.SourceProperty, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToImagenConverter()));
                Grid.SetColumn(imagenTipo, 0);
                Grid.SetRow(imagenTipo, 0);
                // Spanning the four text rows keeps the type icon beside the whole entry instead
                // of only the city row.
                Grid.SetRowSpan(imagenTipo, 4);
                grid.Children.Add(imagenTipo);

                // Every text label goes in column 1, the star column, so long addresses or hours
                // take the remaining width between the fixed 30 and 15/30 columns.
                Label CrearEtiqueta(int fila, Binding enlace)
                {
                    var etiqueta = new Label
                    {
                        FontSize = tamanoPequeno,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        TextColor = colorTexto
                    };
                    etiqueta.SetBinding(Label.TextProperty, enlace);
                    Grid.SetColumn(etiqueta, 1);
                    Grid.SetRow(etiqueta, fila);
                    return etiqueta;
                }

                grid.Children.Add(CrearEtiqueta(0, new Binding("CentroCiudad")));
                // Same source property as the icon, so kind text and icon always come from one
                // value.
                grid.Children.Add(CrearEtiqueta(1, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToStringConverter())));
                grid.Children.Add(CrearEtiqueta(2, new Binding("direccion")));
                grid.Children.Add(CrearEtiqueta(3, new Binding("horario")));

                var etiquetaIr = new Label
                {
                    FontSize = tamanoPequeno,
                    Text = "Ir",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = colorTexto
                };
                Grid.SetColumn(etiquetaIr, 2);
                Grid.SetRow(etiquetaIr, 0);
                Grid.SetRowSpan(etiquetaIr, 4);
                grid.Children.Add(etiquetaIr);

                var imagenIr = new Image
                {
                    Source = "ic_ir",
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetColumn(imagenIr, 3);
                Grid.SetRow(imagenIr, 0);
                Grid.SetRowSpan(imagenIr, 4);

                var toqueIr = new TapGestureRecognizer();
                // The cell's own binding context is the place item, so the command is read from
                // the list's context, looked up by name on this page.
                toqueIr.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.TapImageCommand", source: this.FindByName<object>("ListaDirecciones")));
                // "." passes the whole place item to the command as its parameter.
                toqueIr.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                imagenIr.GestureRecognizers.Add(toqueIr);
                grid.Children.Add(imagenIr);

                var separador = new BoxView { BackgroundColor = Color.FromRgb(154, 192, 113) };
                Grid.SetColumn(separador, 0);
                Grid.SetRow(separador, 4);
                // Spans all four columns so the line runs under the full entry.
                Grid.SetColumnSpan(separador, 4);
                grid.Children.Add(separador);

                return new ViewCell { View = grid };
            });
        }
    }
}
