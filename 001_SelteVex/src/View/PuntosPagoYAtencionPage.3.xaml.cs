using System;
using System.Threading.Tasks;
using SelteVex.Controller;
using SelteVex.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoYAtencionPage : ContentPage
    {
        public PuntosPagoYAtencionPage()
        {
            this.InitializeComponent();
            SelteVex.Model.UsuarioLogin user = GetItemUser();

            // With no stored user, no template is assigned and the list keeps whatever template
            // the XAML declares.
            if(user != null)
            {
                // Only branch users get the tappable template; the else branch builds the same
                // layout without a gesture recognizer.
                if(GestorGeneral.EsSucursal())
                {
                    listView.ItemTemplate = new DataTemplate(() =>
                    {
                        // A fixed 30-unit icon column and a single 30-unit row; the caption takes
                        // the remaining width.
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
                        // The command is resolved on the BindingContext of the element named
                        // PuntosBuscarItem, not on the row's item, so that element's context must
                        // expose PuntosBuscarItemCommand or taps do nothing.
                        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PuntosBuscarItemCommand", source: PuntosBuscarItem));
                        // "." binds the whole row item as the parameter, so the command receives
                        // the tapped object itself.
                        tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                        itemView.GestureRecognizers.Add(tapGesture);
                        itemView.Children.Add(new Image { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 0, 0);
                        // Children[0] is the image just added at column 0; the index depends on
                        // adding the image before the label.
                        itemView.Children[0].SetBinding(Image.SourceProperty, "imagen");
                        itemView.Children.Add(new Label { FontSize = 14, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromRgb(59, 99, 159) }, 1, 0);
                        itemView.Children[1].SetBinding(Label.TextProperty, "texto");
                        return new ViewCell { View = itemView };
                    });
                }
                else
                {
                    listView.ItemTemplate = new DataTemplate(() =>
                    {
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
                        itemView.Children.Add(new Image { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 0, 0);
                        itemView.Children[0].SetBinding(Image.SourceProperty, "imagen");
                        itemView.Children.Add(new Label { FontSize = 14, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromRgb(59, 99, 159) }, 1, 0);
                        itemView.Children[1].SetBinding(Label.TextProperty, "texto");
                        return new ViewCell { View = itemView };
                    });
                }
            }
            
        }
        private UsuarioLogin GetItemUser()
        {
            GestorUsuario gestionUsuario = new GestorUsuario();

            // Task.Run moves the async query onto a pool thread and .Result blocks the calling
            // constructor until it finishes, so the page cannot be built before the stored user is
            // read; a faulted query surfaces here as an AggregateException.
            var task = Task.Run(async () => await gestionUsuario.QuerySingle()).Result;

            return task;
        }

    }
}
