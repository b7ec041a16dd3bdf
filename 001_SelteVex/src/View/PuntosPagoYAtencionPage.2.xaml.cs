using SelteVex.Converters;
using Xamarin.Forms;

namespace SelteVex.View
{
    public partial class PuntosPagoYAtencionPage : ContentPage
    {
        /// <summary>
        /// Builds one list row; returned as object so it can serve as a DataTemplate factory, and
        /// each call yields a new ViewCell with its own controls and converters.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Column widths 30, star, 15 and 30 match the icon, text, "Ir" and go icon; the fixed
            // 30s equal the images' size requests.
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            // Four auto rows hold town, kind, address and hours in column 1; the side views span
            // all four.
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
            Grid.SetRowSpan(imagenTipo, 4);
            // cd_PuntoPago drives both the icon and the kind text below, so the two converters
            // must agree on its values.
            imagenTipo.SetBinding(Image.SourceProperty, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToImagenConverter()));
            grid.Children.Add(imagenTipo);

            var labelCentroCiudad = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Navy
            };
            Grid.SetColumn(labelCentroCiudad, 1);
            Grid.SetRow(labelCentroCiudad, 0);
            labelCentroCiudad.SetBinding(Label.TextProperty, new Binding("CentroCiudad"));
            grid.Children.Add(labelCentroCiudad);

            var labelTipo = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Gray
            };
            Grid.SetColumn(labelTipo, 1);
            Grid.SetRow(labelTipo, 1);
            labelTipo.SetBinding(Label.TextProperty, new Binding("cd_PuntoPago", converter: new EsPuntoPagoToStringConverter()));
            grid.Children.Add(labelTipo);

            var labelDireccion = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Gray
            };
            Grid.SetColumn(labelDireccion, 1);
            Grid.SetRow(labelDireccion, 2);
            labelDireccion.SetBinding(Label.TextProperty, new Binding("direccion"));
            grid.Children.Add(labelDireccion);

            var labelHorario = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Gray
            };
            Grid.SetColumn(labelHorario, 1);
            Grid.SetRow(labelHorario, 3);
            labelHorario.SetBinding(Label.TextProperty, new Binding("horario"));
            grid.Children.Add(labelHorario);

            var labelIr = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = "Ir",
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Navy,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "Ir" label has no gesture recognizer; only the image at column 3 takes taps.
            Grid.SetColumn(labelIr, 2);
            Grid.SetRow(labelIr, 0);
            Grid.SetRowSpan(labelIr, 4);
            grid.Children.Add(labelIr);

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
            // The tap is attached to the image alone, so a tap elsewhere on the row does not run
            // TapImageCommand.
            var tapIr = new TapGestureRecognizer();
            // The row's BindingContext is the place item, so the command is looked up on the
            // list's context (the page's view model) through ListaDirecciones; ListaDirecciones
            // must be assigned before this template runs.
            tapIr.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapImageCommand", source: ListaDirecciones));
            // "." passes the row's own item as the command parameter, so the command receives the
            // tapped place rather than the view model.
            tapIr.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            imagenIr.GestureRecognizers.Add(tapIr);
            grid.Children.Add(imagenIr);

            return new ViewCell { View = grid };
        }
    }
}
