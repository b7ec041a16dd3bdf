// Stand-in for the touches and keys of an Android phone: each renderer command does what the
// Android renderer does when the user acts on the element (the same Forms calls), posted to the
// host's loop as one piece of work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace SelteVex.Headless.Pantalla
{
    // SelteVex.View (the app's pages) would hide Forms' View here.
    using View = Xamarin.Forms.View;

    internal sealed partial class Renderizador
    {
        internal const string Ayuda =
            "commands: tap N [lat lon] | type N text | pick N i | toggle N | date N yyyy-MM-dd | item N i | refresh N | go N url | back | ok | cancel | action i | show | quit";

        /// <summary>
        /// Checks one command line against the screen as printed now and returns the work it
        /// stands for (to be run on the loop), or null when there is nothing to do (show, a blank
        /// line). A command that does not fit the screen throws ArgumentException.
        /// </summary>
        public Action Preparar(string linea)
        {
            var partes = (linea ?? "").Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0)
                return null;
            var verbo = partes[0].ToLowerInvariant();
            string Resto(int desde) => partes.Length > desde ? partes[desde] : "";

            switch (verbo)
            {
                case "show":
                case "quit":
                case "help":
                    return null;
                case "ok":
                    return Responder(true);
                case "cancel":
                    return Responder(false);
                case "action":
                    return Accion(Entero(Resto(1), "action i"));
                case "back":
                    return Atras();
            }

            if (dialogos.Count > 0)
            {
                var abierto = DialogoArriba;
                if (verbo == "type" && abierto.Pregunta != null && partes.Length > 1 && partes[1] == "1")
                {
                    var respuesta = Resto(2);
                    return () => abierto.TextoPregunta = respuesta;
                }
                throw new ArgumentException("an alert is open: answer it with ok, cancel or action i (or back)");
            }

            if (partes.Length < 2)
                throw new ArgumentException(verbo + " needs an element number; " + Ayuda);
            int numero = Entero(partes[1], verbo + " N");
            var objetivo = Numerado(numero);
            var argumentos = Resto(2);

            switch (verbo)
            {
                case "tap":
                    return Tocar(objetivo, numero, argumentos);
                case "type":
                    return Escribir(objetivo, numero, partes.Length > 2 ? partes[2] : "");
                case "pick":
                    return Elegir(objetivo, numero, Entero(argumentos, "pick N i"));
                case "toggle":
                    return Alternar(objetivo, numero);
                case "date":
                    return Fecha(objetivo, numero, argumentos);
                case "item":
                    return TocarItem(objetivo, numero, Entero(argumentos, "item N i"));
                case "refresh":
                    return Refrescar(objetivo, numero);
                case "go":
                    return Navegar(objetivo, numero, argumentos.Trim());
                default:
                    throw new ArgumentException("unknown command '" + verbo + "'; " + Ayuda);
            }
        }

        Element Numerado(int numero)
        {
            if (numero < 1 || numero > numerados.Count)
                throw new ArgumentException($"there is no element [{numero}] on the screen");
            return numerados[numero - 1];
        }

        static int Entero(string texto, string uso)
        {
            if (!int.TryParse((texto ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var valor))
                throw new ArgumentException("expected: " + uso);
            return valor;
        }

        static ArgumentException NoSirve(string verbo, int numero, Element e)
        {
            return new ArgumentException($"[{numero}] is a {e.GetType().Name}: {verbo} does not apply");
        }

        static void Habilitado(Element e, int numero)
        {
            if (e is VisualElement v && !v.IsEnabled)
                throw new ArgumentException($"[{numero}] is disabled");
        }

        // ---------------------------------------------------------------- alerts

        Action Responder(bool aceptar)
        {
            var d = DialogoArriba;
            if (d == null)
                throw new ArgumentException("no alert is open");
            if (d.Acciones != null && aceptar)
                throw new ArgumentException("an action sheet is open: choose with action i, or cancel");
            return () =>
            {
                dialogos.Remove(d);
                if (d.Alerta != null)
                    d.Alerta.SetResult(aceptar && d.Alerta.Accept != null);
                else if (d.Acciones != null)
                    d.Acciones.SetResult(d.Acciones.Cancel);
                else
                    d.Pregunta.SetResult(aceptar ? d.TextoPregunta : null);
            };
        }

        Action Accion(int indice)
        {
            var d = DialogoArriba;
            if (d?.Acciones == null)
                throw new ArgumentException("no action sheet is open");
            var opciones = d.Opciones;
            if (indice < 0 || indice >= opciones.Length)
                throw new ArgumentException($"the action sheet has actions 0 to {opciones.Length - 1}");
            return () =>
            {
                dialogos.Remove(d);
                d.Acciones.SetResult(opciones[indice]);
            };
        }

        // ---------------------------------------------------------------- hardware back

        /// <summary>
        /// As Android's back key: an open alert is dismissed; else the top Rg popup gets it (and is
        /// closed unless it handles it); else an open flyout menu closes; else the page in front
        /// (top modal page or MainPage) gets SendBackButtonPressed, and when nothing handles it the
        /// app leaves the screen.
        /// </summary>
        Action Atras()
        {
            return () =>
            {
                var d = DialogoArriba;
                if (d != null)
                {
                    dialogos.Remove(d);
                    if (d.Alerta != null)
                        d.Alerta.SetResult(false);
                    else if (d.Acciones != null)
                        d.Acciones.SetResult(null);
                    else
                        d.Pregunta.SetResult(null);
                    return;
                }

                var popups = PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                {
                    var popup = popups[popups.Count - 1];
                    if (!popup.SendBackButtonPressed())
                        PopupNavigation.Instance.PopAsync();
                    return;
                }

                var raiz = RaizVisible();
                if (raiz == null)
                    return;
                var cadena = new List<Page>();
                Hoja(raiz, cadena);
                var menu = cadena.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
                if (menu != null)
                {
                    menu.IsPresented = false;
                    return;
                }

                // On a phone, a back press that nothing handles lets the activity finish. Here
                // only an EXIT line is printed, and the app, its pages and the host's loop keep
                // running, so later commands still act on the same screen.
                if (!raiz.SendBackButtonPressed())
                    host.Imprimir("EXIT back on the first page: the app leaves the screen");
            };
        }

        // ---------------------------------------------------------------- touches

        Action Tocar(Element e, int numero, string argumentos)
        {
            if (!string.IsNullOrWhiteSpace(argumentos))
            {
                var mapa = e as Map ?? throw new ArgumentException("tap N lat lon is for a map");
                var numeros = argumentos.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (numeros.Length != 2
                    || !double.TryParse(numeros[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                    || !double.TryParse(numeros[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                    throw new ArgumentException("expected: tap N lat lon (invariant numbers, e.g. 4.6097 -74.0817)");
                var metodo = mapa.GetType().GetMethod("OnTap", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(Position) }, null);
                if (metodo == null)
                    throw new ArgumentException($"the map [{numero}] ({mapa.GetType().Name}) has no public OnTap(Position)");
                var posicion = new Position(lat, lon);
                return () => metodo.Invoke(mapa, new object[] { posicion });
            }

            switch (e)
            {
                case ToolbarItem ti:
                    if (!ti.IsEnabled)
                        throw new ArgumentException($"[{numero}] is disabled");
                    return () => ((IMenuItemController)ti).Activate();
                case Pin pin:
                    return () => pin.SendMarkerClick();
                case Map _:
                    throw new ArgumentException($"[{numero}] is a map: tap {numero} lat lon");
                case Button _:
                case ImageButton _:
                    Habilitado(e, numero);
                    return () =>
                    {
                        var boton = (IButtonController)e;
                        boton.SendPressed();
                        boton.SendReleased();
                        boton.SendClicked();
                    };
                case View v when Tocable(v):
                {
                    Habilitado(v, numero);
                    var toques = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    var simples = toques.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                    var clics = v.GestureRecognizers.OfType<ClickGestureRecognizer>().ToList();
                    var comando = ComandoPropio(v);
                    return () =>
                    {
                        // When a view has only recognizers that need two or more taps, one tap
                        // here fires all of them. On Android, a recognizer with
                        // NumberOfTapsRequired 2 needs two taps before it fires.
                        foreach (var t in simples.Count > 0 ? simples : toques)
                            t.SendTapped(v);
                        foreach (var c in clics)
                            c.SendClicked(v, ButtonsMask.Primary);
                        if (toques.Count == 0 && clics.Count == 0 && comando != null)
                        {
                            var parametro = v.GetType().GetProperty("CommandParameter")?.GetValue(v);
                            if (comando.CanExecute(parametro))
                                comando.Execute(parametro);
                        }
                    };
                }
                default:
                    throw new ArgumentException($"[{numero}] is a {e.GetType().Name}: use " +
                        (e is InputView || e is SearchBar ? "type" : e is Picker ? "pick" : e is Switch || e is CheckBox ? "toggle" :
                         e is DatePicker ? "date" : e is ItemsView || e is ListView ? "item" : e is WebView ? "go" : "another command"));
            }
        }

        Action Escribir(Element e, int numero, string texto)
        {
            if (!(e is InputView entrada))
                throw NoSirve("type", numero, e);
            Habilitado(e, numero);
            if (entrada.IsReadOnly)
                throw new ArgumentException($"[{numero}] is read-only");
            if (entrada.MaxLength >= 0 && texto.Length > entrada.MaxLength)
                texto = texto.Substring(0, entrada.MaxLength);
            return () =>
            {
                // The user focuses the box, types, and leaves it.
                entrada.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                // The whole text is set in one step, so TextChanged fires once with the full
                // string. The Android renderer sets Text after each keystroke and raises one
                // TextChanged per change.
                entrada.SetValueFromRenderer(InputView.TextProperty, texto);
                // Every type on a SearchBar also raises SearchButtonPressed. On a phone this
                // happens only when the user presses the keyboard's search key, so a search runs
                // here even for typing that would not submit it there.
                if (entrada is SearchBar buscador)
                    ((ISearchBarController)buscador).OnSearchButtonPressed();
                entrada.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            };
        }

        Action Elegir(Element e, int numero, int indice)
        {
            Habilitado(e, numero);
            switch (e)
            {
                case Picker pk:
                    if (indice < -1 || indice >= pk.Items.Count)
                        throw new ArgumentException($"the picker [{numero}] has options 0 to {pk.Items.Count - 1}");
                    return () => pk.SetValueFromRenderer(Picker.SelectedIndexProperty, indice);
                case CarouselViewControl carrusel:
                {
                    int cuantos = Items(carrusel.ItemsSource).Count;
                    if (indice < 0 || indice >= cuantos)
                        throw new ArgumentException($"the carousel [{numero}] has items 0 to {cuantos - 1}");
                    return () => carrusel.SetValueFromRenderer(CarouselViewControl.PositionProperty, indice);
                }
                default:
                    throw NoSirve("pick", numero, e);
            }
        }

        Action Alternar(Element e, int numero)
        {
            Habilitado(e, numero);
            switch (e)
            {
                case Switch sw:
                    return () => sw.SetValueFromRenderer(Switch.IsToggledProperty, !sw.IsToggled);
                case CheckBox cb:
                    return () => cb.SetValueFromRenderer(CheckBox.IsCheckedProperty, !cb.IsChecked);
                default:
                    throw NoSirve("toggle", numero, e);
            }
        }

        Action Fecha(Element e, int numero, string texto)
        {
            if (!(e is DatePicker dp))
                throw NoSirve("date", numero, e);
            Habilitado(e, numero);
            if (!DateTime.TryParseExact(texto.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var fecha))
                throw new ArgumentException("expected: date N yyyy-MM-dd");
            if (fecha < dp.MinimumDate.Date || fecha > dp.MaximumDate.Date)
                throw new ArgumentException($"the date picker [{numero}] takes dates from {dp.MinimumDate:yyyy-MM-dd} to {dp.MaximumDate:yyyy-MM-dd}");
            return () => dp.SetValueFromRenderer(DatePicker.DateProperty, fecha);
        }

        Action TocarItem(Element e, int numero, int indice)
        {
            Habilitado(e, numero);
            switch (e)
            {
                case ListView lv when !lv.IsGroupingEnabled:
                {
                    var celdas = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                    if (indice < 0 || indice >= celdas.Count)
                        throw new ArgumentException($"the list [{numero}] has items 0 to {celdas.Count - 1}");
                    var celda = celdas[indice];
                    if (!celda.IsEnabled)
                        throw new ArgumentException($"item {indice} of [{numero}] is disabled");
                    return () => ((IListViewController)lv).NotifyRowTapped(indice, celda);
                }
                case SelectableItemsView sv:
                {
                    var items = Items(sv.ItemsSource);
                    if (indice < 0 || indice >= items.Count)
                        throw new ArgumentException($"the list [{numero}] has items 0 to {items.Count - 1}");
                    if (sv.SelectionMode == SelectionMode.None)
                        throw new ArgumentException($"the list [{numero}] takes no selection (SelectionMode None): tap what is inside the item");
                    var item = items[indice];
                    return () =>
                    {
                        if (sv.SelectionMode == SelectionMode.Multiple)
                        {
                            var elegidos = sv.SelectedItems.ToList();
                            if (!elegidos.Remove(item))
                                elegidos.Add(item);
                            sv.UpdateSelectedItems(elegidos);
                        }
                        else
                        {
                            sv.SetValueFromRenderer(SelectableItemsView.SelectedItemProperty, item);
                        }
                    };
                }
                default:
                    throw NoSirve("item", numero, e);
            }
        }

        Action Refrescar(Element e, int numero)
        {
            Habilitado(e, numero);
            switch (e)
            {
                case ListView lv:
                    if (!lv.IsPullToRefreshEnabled)
                        throw new ArgumentException($"the list [{numero}] has pull-to-refresh off");
                    return () => ((IListViewController)lv).SendRefreshing();
                case RefreshView rv:
                    return () => rv.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
                default:
                    throw NoSirve("refresh", numero, e);
            }
        }

        Action Navegar(Element e, int numero, string url)
        {
            if (!(e is WebView web))
                throw NoSirve("go", numero, e);
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("expected: go N url");
            return () =>
            {
                var controlador = (IWebViewController)web;
                var fuente = new UrlWebViewSource { Url = url };
                var navegando = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, fuente, url);
                controlador.SendNavigating(navegando);
                if (navegando.Cancel)
                    return;
                // No page is loaded. Source takes the URL as given and Navigated reports Success
                // for any address, whereas a real WebView loads it and can report a failure.
                web.SetValueFromRenderer(WebView.SourceProperty, fuente);
                controlador.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, fuente, url, WebNavigationResult.Success));
            };
        }
    }
}
