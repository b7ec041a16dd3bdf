// Stand-in for the Android renderers of Xamarin.Forms: instead of drawing, the screen on top is
// written as plain text, one element a line, numbering the ones that take input. It also does what
// the platform does for the pages it shows: marks them platform-enabled (so DisplayAlert reaches it
// through MessagingCenter) and sends Appearing/Disappearing as pages come and go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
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
        readonly HeadlessHost host;
        readonly List<Dialogo> dialogos = new List<Dialogo>();
        List<Page> mostradas = new List<Page>();
        List<Element> numerados = new List<Element>();
        List<KeyValuePair<int, string>> lineas = new List<KeyValuePair<int, string>>();
        readonly ConditionalWeakTable<Element, List<KeyValuePair<object, View>>> vistasItems =
            new ConditionalWeakTable<Element, List<KeyValuePair<object, View>>>();

        public Renderizador(HeadlessHost host)
        {
            this.host = host;
        }

        public int DialogosAbiertos()
        {
            return dialogos.Count;
        }

        internal Dialogo DialogoArriba => dialogos.Count > 0 ? dialogos[dialogos.Count - 1] : null;

        internal IReadOnlyList<Element> Numerados => numerados;

        public void Suscribir()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Abrir(new Dialogo(p, a)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Abrir(new Dialogo(p, a)));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => Abrir(new Dialogo(p, a)));
            Stormlion.PhotoBrowser.PhotoBrowser.Mostrar += host.Imprimir;
        }

        public void Desuscribir()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Stormlion.PhotoBrowser.PhotoBrowser.Mostrar -= host.Imprimir;
        }

        void Abrir(Dialogo dialogo)
        {
            dialogos.Add(dialogo);
            // The dialog is only recorded and logged here, with no answer given to its arguments,
            // whereas Android's platform shows an AlertDialog whose buttons supply the result; it
            // stays in the list, and Pintar prints only the newest one.
            host.Imprimir(dialogo.LineaLog());
        }

        // ---------------------------------------------------------------- pages the platform shows

        /// <summary>The page in front: the top modal page, else the application's MainPage.</summary>
        internal Page RaizVisible()
        {
            var app = host.Application;
            if (app == null)
                return null;
            var modales = app.NavigationProxy?.ModalStack;
            if (modales != null && modales.Count > 0)
                return modales[modales.Count - 1];
            return app.MainPage;
        }

        /// <summary>
        /// The loop's turn when its queue is empty: every page the app holds is platform-enabled, and
        /// the pages that left the screen get Disappearing, the ones that came get Appearing.
        /// </summary>
        public void AlVaciarse()
        {
            var app = host.Application;
            if (app == null)
                return;

            var todas = new List<Page>();
            if (app.MainPage != null)
                Todas(app.MainPage, todas);
            foreach (var modal in app.NavigationProxy.ModalStack)
                Todas(modal, todas);
            foreach (var popup in PopupNavigation.Instance.PopupStack)
                Todas(popup, todas);
            foreach (var pagina in todas)
            {
                if (!pagina.IsPlatformEnabled)
                    ((IVisualElementController)pagina).IsPlatformEnabled = true;
            }

            var nuevas = new List<Page>();
            var raiz = RaizVisible();
            if (raiz != null)
                Mostradas(raiz, nuevas);
            var anteriores = mostradas;
            mostradas = nuevas;
            foreach (var pagina in Enumerable.Reverse(anteriores).Where(p => !nuevas.Contains(p)).ToList())
                Avisar(pagina.SendDisappearing);
            foreach (var pagina in nuevas.Where(p => !anteriores.Contains(p)).ToList())
                Avisar(pagina.SendAppearing);
        }

        void Avisar(Action accion)
        {
            try
            {
                accion();
            }
            catch (Exception ex)
            {
                host.Fallo(ex);
            }
        }

        static void Todas(Page pagina, List<Page> lista)
        {
            if (pagina == null || lista.Contains(pagina))
                return;
            lista.Add(pagina);
            switch (pagina)
            {
                case NavigationPage nav:
                    foreach (var p in nav.Navigation.NavigationStack)
                        Todas(p, lista);
                    break;
                case FlyoutPage flyout:
                    Todas(flyout.Flyout, lista);
                    Todas(flyout.Detail, lista);
                    break;
                case MultiPage<Page> multi:
                    foreach (var p in multi.Children)
                        Todas(p, lista);
                    break;
            }
        }

        // As on Android: a navigation page shows its current page; a flyout page keeps both its menu
        // and its detail attached.
        static void Mostradas(Page pagina, List<Page> lista)
        {
            if (pagina == null || lista.Contains(pagina))
                return;
            lista.Add(pagina);
            switch (pagina)
            {
                case NavigationPage nav:
                    Mostradas(nav.CurrentPage, lista);
                    break;
                case FlyoutPage flyout:
                    Mostradas(flyout.Flyout, lista);
                    Mostradas(flyout.Detail, lista);
                    break;
                case MultiPage<Page> multi:
                    Mostradas(multi.CurrentPage, lista);
                    break;
            }
        }

        /// <summary>
        /// The page whose content is on screen inside <paramref name="pagina"/>: a navigation page's
        /// current page; for a flyout page its menu while IsPresented, else its detail.
        /// </summary>
        internal static Page Hoja(Page pagina, List<Page> cadena = null)
        {
            while (true)
            {
                cadena?.Add(pagina);
                switch (pagina)
                {
                    case NavigationPage nav when nav.CurrentPage != null:
                        pagina = nav.CurrentPage;
                        continue;
                    case FlyoutPage flyout when (flyout.IsPresented ? flyout.Flyout : flyout.Detail) != null:
                        pagina = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        continue;
                    case MultiPage<Page> multi when multi.CurrentPage != null:
                        pagina = multi.CurrentPage;
                        continue;
                    default:
                        return pagina;
                }
            }
        }

        /// <summary>The page printed now, below any alert: top popup, top modal page or MainPage.</summary>
        internal Page PaginaActual()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            var raiz = RaizVisible();
            return raiz == null ? null : Hoja(raiz);
        }

        // ---------------------------------------------------------------- the screen as text

        public string Pintar()
        {
            lineas = new List<KeyValuePair<int, string>>();
            numerados = new List<Element>();
            if (host.Application == null)
            {
                Linea(0, "(no application)");
            }
            else if (dialogos.Count > 0)
            {
                // While any dialog is open, only the top dialog is printed and the page beneath it
                // is left out, whereas on Android the dialog is drawn over a page that stays
                // visible behind it.
                PintarDialogo(dialogos[dialogos.Count - 1]);
            }
            else
            {
                var popups = PopupNavigation.Instance.PopupStack;
                var modales = host.Application.NavigationProxy.ModalStack;
                if (popups.Count > 0)
                    PintarPagina("Popup ", popups[popups.Count - 1]);
                else if (modales.Count > 0)
                    PintarPagina("Modal ", modales[modales.Count - 1]);
                else if (host.Application.MainPage != null)
                    PintarPagina("", host.Application.MainPage);
                else
                    Linea(0, "(no page)");
            }

            var sb = new StringBuilder();
            foreach (var linea in lineas)
                sb.Append(' ', linea.Key * 2).Append(linea.Value).Append('\n');
            return sb.ToString();
        }

        void Linea(int nivel, string texto, Element objetivo = null)
        {
            if (objetivo != null)
            {
                numerados.Add(objetivo);
                texto = "[" + numerados.Count + "] " + texto;
            }
            lineas.Add(new KeyValuePair<int, string>(nivel, texto));
        }

        void PintarDialogo(Dialogo d)
        {
            if (d.Alerta != null)
            {
                Linea(0, "== Alert ==");
                if (!string.IsNullOrEmpty(d.Alerta.Title))
                    Linea(0, "Title: " + Limpiar(d.Alerta.Title));
                if (!string.IsNullOrEmpty(d.Alerta.Message))
                    Linea(0, "Message: " + Limpiar(d.Alerta.Message));
                if (d.Alerta.Accept != null)
                {
                    Linea(0, "[ok] " + d.Alerta.Accept);
                    Linea(0, "[cancel] " + d.Alerta.Cancel);
                }
                else
                {
                    Linea(0, "[ok] " + d.Alerta.Cancel);
                }
            }
            else if (d.Acciones != null)
            {
                Linea(0, "== Action sheet ==");
                if (!string.IsNullOrEmpty(d.Acciones.Title))
                    Linea(0, "Title: " + Limpiar(d.Acciones.Title));
                var opciones = d.Opciones;
                for (int i = 0; i < opciones.Length; i++)
                    Linea(0, $"[action {i}] {opciones[i]}" + (d.Acciones.Destruction != null && i == opciones.Length - 1 ? " (destructive)" : ""));
                if (d.Acciones.Cancel != null)
                    Linea(0, "[cancel] " + d.Acciones.Cancel);
            }
            else
            {
                Linea(0, "== Prompt ==");
                if (!string.IsNullOrEmpty(d.Pregunta.Title))
                    Linea(0, "Title: " + Limpiar(d.Pregunta.Title));
                if (!string.IsNullOrEmpty(d.Pregunta.Message))
                    Linea(0, "Message: " + Limpiar(d.Pregunta.Message));
                Linea(0, "[1] Entry" + Comillas(d.Pregunta.Placeholder) + ": " + d.TextoPregunta);
                Linea(0, "[ok] " + d.Pregunta.Accept);
                Linea(0, "[cancel] " + d.Pregunta.Cancel);
            }
        }

        void PintarPagina(string clase, Page raiz)
        {
            var cadena = new List<Page>();
            var hoja = Hoja(raiz, cadena);
            var ruta = cadena.Select(p =>
                p is NavigationPage nav ? $"NavigationPage[{nav.Navigation.NavigationStack.Count}]" :
                p is FlyoutPage f && f.IsPresented ? p.GetType().Name + " (menu open)" :
                p.GetType().Name);
            var titulo = string.IsNullOrEmpty(hoja.Title) ? "" : " \"" + Limpiar(hoja.Title) + "\"";
            Linea(0, "== " + clase + string.Join(" > ", ruta) + titulo + (hoja.IsBusy ? " (busy)" : "") + " ==");
            foreach (var pagina in cadena)
            {
                foreach (var item in pagina.ToolbarItems)
                    Linea(0, "ToolbarItem: " + (item.Text ?? Fuente(item.IconImageSource)) + (item.IsEnabled ? "" : " (disabled)"), item);
            }
            VisitarHijos(hoja, 0);
        }

        void VisitarHijos(Element elemento, int nivel)
        {
            foreach (var hijo in Hijos(elemento))
                Visitar(hijo, nivel);
        }

        static List<Element> Hijos(Element elemento)
        {
            IEnumerable<Element> hijos = elemento.LogicalChildren;
            if (elemento is Grid)
                hijos = hijos.OrderBy(h => h is BindableObject b ? Grid.GetRow(b) : 0).ThenBy(h => h is BindableObject b ? Grid.GetColumn(b) : 0);
            return hijos.ToList();
        }

        void Visitar(Element e, int nivel)
        {
            if (e == null || (e is VisualElement ve && !ve.IsVisible))
                return;

            switch (e)
            {
                case Label l:
                {
                    var texto = TextoLabel(l);
                    bool tap = Tocable(l);
                    if (string.IsNullOrWhiteSpace(texto) && !tap)
                        return;
                    Linea(nivel, "Label" + (tap ? " (tap)" : "") + ": " + texto, tap ? l : null);
                    return;
                }
                case Button b:
                    Linea(nivel, "Button: " + (string.IsNullOrEmpty(b.Text) ? Fuente(b.ImageSource) : Limpiar(b.Text)) + Deshabilitado(b), b);
                    return;
                case ImageButton ib:
                    Linea(nivel, "ImageButton: " + Fuente(ib.Source) + Deshabilitado(ib), ib);
                    return;
                case SearchBar sb:
                    Linea(nivel, "SearchBar" + Comillas(sb.Placeholder) + ": " + sb.Text + Deshabilitado(sb), sb);
                    return;
                case Entry en:
                    Linea(nivel, "Entry" + Comillas(en.Placeholder) + ": " + en.Text + (en.IsPassword ? " (password)" : "") + (en.IsReadOnly ? " (read-only)" : "") + Deshabilitado(en), en);
                    return;
                case Editor ed:
                    Linea(nivel, "Editor" + Comillas(ed.Placeholder) + ": " + Limpiar(ed.Text) + (ed.IsReadOnly ? " (read-only)" : "") + Deshabilitado(ed), ed);
                    return;
                case Picker pk:
                {
                    var elegido = pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : "(none)";
                    var opciones = string.Join(", ", pk.Items.Select((s, i) => i + "=" + Limpiar(s)));
                    Linea(nivel, "Picker" + Comillas(pk.Title) + ": " + elegido + " | options: " + opciones + Deshabilitado(pk), pk);
                    return;
                }
                case DatePicker dp:
                    Linea(nivel, "DatePicker: " + dp.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + Deshabilitado(dp), dp);
                    return;
                case TimePicker tp:
                    // Unlike the other pickers, a TimePicker line is given no element to number,
                    // so it never gets a [n] mark and is not in Numerados, though on Android
                    // tapping a TimePicker opens a time dialog.
                    Linea(nivel, "TimePicker: " + tp.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                    return;
                case Switch sw:
                    Linea(nivel, "Switch: " + (sw.IsToggled ? "on" : "off") + Deshabilitado(sw), sw);
                    return;
                case CheckBox cb:
                    Linea(nivel, "CheckBox: " + (cb.IsChecked ? "on" : "off") + Deshabilitado(cb), cb);
                    return;
                case Image im:
                {
                    bool tap = Tocable(im);
                    if (im.Source == null && !tap)
                        return;
                    Linea(nivel, "Image" + (tap ? " (tap)" : "") + ": " + Fuente(im.Source), tap ? im : null);
                    return;
                }
                case WebView wv:
                    Linea(nivel, "WebView: " + FuenteWeb(wv.Source), wv);
                    return;
                case Map mapa:
                    PintarMapa(mapa, nivel);
                    return;
                case ListView lv:
                    PintarListView(lv, nivel);
                    return;
                case CarouselViewControl carrusel:
                    PintarCarrusel(carrusel, nivel);
                    return;
                case ItemsView iv:
                    PintarItemsView(iv, nivel);
                    return;
                case RefreshView rv:
                    Linea(nivel, "RefreshView" + (rv.IsRefreshing ? " (refreshing)" : ""), rv);
                    VisitarHijos(rv, nivel + 1);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning)
                        Linea(nivel, "ActivityIndicator: running");
                    return;
                case Page pagina:
                    VisitarHijos(pagina, nivel);
                    return;
            }

            var hijos = Hijos(e);
            bool tocable = e is View v && Tocable(v);
            if (hijos.Count > 0)
            {
                if (tocable)
                {
                    Linea(nivel, e.GetType().Name + " (tap):", e);
                    nivel++;
                }
                foreach (var hijo in hijos)
                    Visitar(hijo, nivel);
                return;
            }

            // A view of the app's own (a video, a badge...): its text or source if it has one.
            var dato = TextoOFuente(e);
            if (tocable || dato != null)
                Linea(nivel, e.GetType().Name + (tocable ? " (tap)" : "") + (dato != null ? ": " + dato : ""), tocable ? e : null);
        }

        void PintarMapa(Map mapa, int nivel)
        {
            var region = mapa.VisibleRegion == null ? "" :
                FormattableString.Invariant($" centre {mapa.VisibleRegion.Center.Latitude:0.######},{mapa.VisibleRegion.Center.Longitude:0.######}");
            Linea(nivel, $"Map: {mapa.Pins.Count} pins{region}", mapa);
            foreach (var pin in mapa.Pins.ToList())
            {
                var direccion = string.IsNullOrEmpty(pin.Address) ? "" : " - " + Limpiar(pin.Address);
                Linea(nivel + 1, "Pin: " + Limpiar(pin.Label) + direccion +
                    FormattableString.Invariant($" ({pin.Position.Latitude:0.######},{pin.Position.Longitude:0.######})"), pin);
            }
        }

        void PintarListView(ListView lv, int nivel)
        {
            var celdas = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            var controlador = (IListViewController)lv;
            if (lv.IsGroupingEnabled)
            {
                // A grouped ListView is reduced to this single line, with no item, header or
                // footer lines and no numbers for its cells, whereas Android draws group headers
                // and their items.
                Linea(nivel, "ListView: grouped list (not shown by the text renderer)", lv);
                return;
            }
            Linea(nivel, $"ListView: {celdas.Count} items" + (lv.IsRefreshing ? " (refreshing)" : ""), lv);
            Visitar(controlador.HeaderElement, nivel + 1);
            for (int i = 0; i < celdas.Count; i++)
            {
                var celda = celdas[i];
                int antes = lineas.Count;
                PintarCelda(celda, nivel + 2);
                Item(antes, nivel + 1, $"item {i}" + (celda.IsEnabled ? "" : " (disabled)"));
            }
            Visitar(controlador.FooterElement, nivel + 1);
        }

        void PintarCelda(Cell celda, int nivel)
        {
            switch (celda)
            {
                case ViewCell vc:
                    Visitar(vc.View, nivel);
                    break;
                case SwitchCell sc:
                    Linea(nivel, "SwitchCell: " + Limpiar(sc.Text) + " " + (sc.On ? "on" : "off"));
                    break;
                case EntryCell ec:
                    Linea(nivel, "EntryCell: " + Limpiar(ec.Label) + " " + ec.Text);
                    break;
                case TextCell tc:
                    Linea(nivel, Limpiar(tc.Text) + (string.IsNullOrEmpty(tc.Detail) ? "" : " - " + Limpiar(tc.Detail)));
                    break;
            }
        }

        // The lines since 'antes' belong to one list item: one line goes after "item i: ", more go
        // under an "item i:" line.
        void Item(int antes, int nivel, string nombre)
        {
            int cuantas = lineas.Count - antes;
            if (cuantas == 0)
                lineas.Add(new KeyValuePair<int, string>(nivel, nombre + ": (empty)"));
            else if (cuantas == 1)
                lineas[antes] = new KeyValuePair<int, string>(nivel, nombre + ": " + lineas[antes].Value);
            else
                lineas.Insert(antes, new KeyValuePair<int, string>(nivel, nombre + ":"));
        }

        void PintarItemsView(ItemsView iv, int nivel)
        {
            // Every item of the source is printed and gets a view, whereas Android's
            // CollectionView builds views only for the items in its visible area.
            var items = Items(iv.ItemsSource);
            Linea(nivel, $"{iv.GetType().Name}: {items.Count} items", iv);
            if (items.Count == 0 && iv.EmptyView != null)
            {
                if (iv.EmptyView is View vacia)
                    Visitar(vacia, nivel + 1);
                else
                    Linea(nivel + 1, Limpiar(iv.EmptyView.ToString()));
            }
            for (int i = 0; i < items.Count; i++)
            {
                int antes = lineas.Count;
                var vista = VistaItem(iv, i, items[i], iv.ItemTemplate);
                if (vista != null)
                    Visitar(vista, nivel + 2);
                else
                    Linea(nivel + 2, Limpiar(items[i]?.ToString()));
                Item(antes, nivel + 1, $"item {i}");
            }
        }

        void PintarCarrusel(CarouselViewControl carrusel, int nivel)
        {
            var items = Items(carrusel.ItemsSource);
            if (items.Count == 0)
            {
                Linea(nivel, "Carousel: 0 items", carrusel);
                return;
            }
            int pos = Math.Max(0, Math.Min(carrusel.Position, items.Count - 1));
            Linea(nivel, $"Carousel: item {pos} of {items.Count}", carrusel);
            var vista = VistaItem(carrusel, pos, items[pos], carrusel.ItemTemplate);
            if (vista != null)
                Visitar(vista, nivel + 1);
            else
                Linea(nivel + 1, Limpiar(items[pos]?.ToString()));
        }

        internal static List<object> Items(IEnumerable fuente)
        {
            return fuente == null ? new List<object>() : fuente.Cast<object>().ToList();
        }

        /// <summary>
        /// The view shown for one item of a CollectionView or carousel: built from the item template
        /// (a selector picks it) with the item as BindingContext, and kept while the item stays at
        /// that index, so what was typed into it survives.
        /// </summary>
        internal View VistaItem(Element contenedor, int indice, object item, DataTemplate plantilla)
        {
            var cache = vistasItems.GetOrCreateValue(contenedor);
            if (indice < cache.Count && ReferenceEquals(cache[indice].Key, item) && cache[indice].Value != null)
                return cache[indice].Value;
            var elegida = plantilla is DataTemplateSelector selector ? selector.SelectTemplate(item, contenedor) : plantilla;
            if (elegida == null)
                return null;
            var contenido = elegida.CreateContent();
            var vista = contenido as View ?? (contenido as ViewCell)?.View;
            if (vista == null)
                return null;
            vista.BindingContext = item;
            vista.Parent = contenedor;
            while (cache.Count <= indice)
                cache.Add(new KeyValuePair<object, View>(null, null));
            cache[indice] = new KeyValuePair<object, View>(item, vista);
            return vista;
        }

        // ---------------------------------------------------------------- helpers

        internal static bool Tocable(View v)
        {
            return v.GestureRecognizers.Any(g => g is TapGestureRecognizer || g is ClickGestureRecognizer) || ComandoPropio(v) != null;
        }

        /// <summary>A Command property of a view that is not one of the Forms controls handled by name.</summary>
        internal static ICommand ComandoPropio(Element e)
        {
            if (e is Button || e is ImageButton || e is SearchBar || e is ListView || e is RefreshView || e is ItemsView)
                return null;
            var propiedad = e.GetType().GetProperty("Command");
            return propiedad != null && typeof(ICommand).IsAssignableFrom(propiedad.PropertyType) && propiedad.GetIndexParameters().Length == 0
                ? propiedad.GetValue(e) as ICommand
                : null;
        }

        static string TextoOFuente(Element e)
        {
            foreach (var nombre in new[] { "Text", "Source" })
            {
                var propiedad = e.GetType().GetProperty(nombre);
                if (propiedad == null || propiedad.GetIndexParameters().Length > 0)
                    continue;
                var valor = propiedad.GetValue(e);
                if (valor is ImageSource imagen)
                    return Fuente(imagen);
                if (valor is WebViewSource web)
                    return FuenteWeb(web);
                if (valor != null && !string.IsNullOrWhiteSpace(valor.ToString()))
                    return Limpiar(valor.ToString());
            }
            return null;
        }

        internal static string TextoLabel(Label l)
        {
            if (l.FormattedText != null)
                return Limpiar(string.Concat(l.FormattedText.Spans.Select(s => s.Text)));
            return Limpiar(l.Text);
        }

        internal static string Fuente(ImageSource fuente)
        {
            switch (fuente)
            {
                case null: return "(none)";
                case FileImageSource archivo: return archivo.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource _: return "stream";
                case FontImageSource fuenteLetra: return "font " + fuenteLetra.Glyph;
                default: return fuente.GetType().Name;
            }
        }

        static string FuenteWeb(WebViewSource fuente)
        {
            switch (fuente)
            {
                case null: return "(none)";
                case UrlWebViewSource url: return url.Url;
                case HtmlWebViewSource html: return $"html ({html.Html?.Length ?? 0} chars)";
                default: return fuente.GetType().Name;
            }
        }

        static string Deshabilitado(VisualElement v)
        {
            return v.IsEnabled ? "" : " (disabled)";
        }

        static string Comillas(string texto)
        {
            return string.IsNullOrEmpty(texto) ? "" : " \"" + Limpiar(texto) + "\"";
        }

        internal static string Limpiar(string texto)
        {
            if (texto == null)
                return "";
            return texto.Replace("\r\n", "\n").Replace('\r', '\n').Trim().Replace("\n", " / ");
        }

        // ---------------------------------------------------------------- search for tests

        /// <summary>Every element of the page printed now (visible or not), list items included.</summary>
        internal IEnumerable<Element> Elementos()
        {
            var pagina = PaginaActual();
            if (pagina == null)
                yield break;
            var cadena = new List<Page>();
            var raiz = RaizVisible();
            if (raiz != null && !(pagina is Rg.Plugins.Popup.Pages.PopupPage))
                Hoja(raiz, cadena);
            foreach (var p in cadena)
                foreach (var item in p.ToolbarItems)
                    yield return item;
            foreach (var e in Descendientes(pagina))
                yield return e;
        }

        IEnumerable<Element> Descendientes(Element e)
        {
            if (e == null)
                yield break;
            yield return e;
            IEnumerable<Element> hijos;
            switch (e)
            {
                case ListView lv:
                {
                    var lista = new List<Element>();
                    var controlador = (IListViewController)lv;
                    lista.Add(controlador.HeaderElement);
                    if (!lv.IsGroupingEnabled)
                    {
                        var celdas = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                        for (int i = 0; i < celdas.Count; i++)
                            lista.Add(celdas[i] is ViewCell vc ? (Element)vc.View : celdas[i]);
                    }
                    lista.Add(controlador.FooterElement);
                    hijos = lista;
                    break;
                }
                case CarouselViewControl carrusel:
                {
                    var items = Items(carrusel.ItemsSource);
                    int pos = Math.Max(0, Math.Min(carrusel.Position, items.Count - 1));
                    hijos = items.Count == 0 ? new Element[0] : new Element[] { VistaItem(carrusel, pos, items[pos], carrusel.ItemTemplate) };
                    break;
                }
                case ItemsView iv:
                {
                    var items = Items(iv.ItemsSource);
                    hijos = items.Select((item, i) => (Element)VistaItem(iv, i, item, iv.ItemTemplate)).ToList();
                    break;
                }
                case Map mapa:
                    hijos = mapa.Pins.ToList();
                    break;
                default:
                    hijos = Hijos(e);
                    break;
            }
            foreach (var hijo in hijos)
                foreach (var d in Descendientes(hijo))
                    yield return d;
        }
    }
}
