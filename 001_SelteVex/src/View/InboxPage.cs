/*
 * Message inbox built in code over its own InboxViewModel, with the list, pull-to-refresh spinner,
 * refresh command and empty-state label all bound to the view model. Each row shows a title that
 * opens the message when tapped, the read flag and a delete button, and both actions receive the
 * row item. When the page leaves navigation it clears its own slot in MainPageSingleton.
 */
using SelteVex.ViewModel;
using Xamarin.Forms;

namespace SelteVex.View
{
    /// <summary>
    /// Bandeja de entrada: mensajes del servicio (tipo Inbox), abrir, eliminar y refrescar.
    /// </summary>
    public class InboxPage : ContentPage
    {
        InboxViewModel inboxVM;

        public InboxPage()
        {
            inboxVM = new InboxViewModel();
            BindingContext = inboxVM;
            ControlTemplate = (ControlTemplate)Application.Current.Resources["MainPageTemplateInbox"];
            NavigationPage.SetHasNavigationBar(this, false);

            var sinNoticias = new Label { Text = "No hay mensajes para mostrar." };
            sinNoticias.SetBinding(IsVisibleProperty, "SinNoticias");

            var lista = new ListView { HasUnevenRows = true, IsPullToRefreshEnabled = true };
            lista.SetBinding(ListView.ItemsSourceProperty, "NoticiasNovedadesLista");
            // IsRefreshing follows IsRunning, so the pull spinner stops when the view model clears
            // that flag.
            lista.SetBinding(ListView.IsRefreshingProperty, "IsRunning");
            lista.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            // Inside the template the binding context is the row item, so the open and delete
            // commands are taken straight from inboxVM instead of being bound.
            lista.ItemTemplate = new DataTemplate(() =>
            {
                var titulo = new Label();
                titulo.SetBinding(Label.TextProperty, "ds_Titulo");
                var abrir = new TapGestureRecognizer { Command = inboxVM.NoticiaNovedadCommand };
                // The "." path passes the whole row item as the command parameter.
                abrir.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                titulo.GestureRecognizers.Add(abrir);
                var leida = new Label();
                leida.SetBinding(Label.TextProperty, "leida", stringFormat: "Leída: {0}");
                var eliminar = new Button { Text = "Eliminar", Command = inboxVM.BorrarInboxCommand };
                eliminar.SetBinding(Button.CommandParameterProperty, ".");
                return new ViewCell { View = new StackLayout { Children = { titulo, leida, eliminar } } };
            });

            Content = new StackLayout { Children = { new Label { Text = "Mensajes" }, sinNoticias, lista } };
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Fuera de la navegación (atrás, PopToRoot, cerrar sesión...) se puede volver a abrir;
            // con un mensaje abierto encima sigue en la pila y la referencia se mantiene.
            if (Parent == null && MainPageSingleton.GetInstance()._InboxPage == this)
            {
                MainPageSingleton.GetInstance()._InboxPage = null;
            }
        }
    }
}
