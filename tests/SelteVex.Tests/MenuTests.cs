/*
 * Tests the main menu, the inbox and the news lists by driving the app through an Escenario with
 * text commands such as tap, back, refresh and ok. Each test starts from ConUsuario, which writes
 * a validated user into the local database and restarts the app so that it opens on the main
 * detail page. Menu opens a hamburger entry by reading the entry's number from the screen text
 * that the tap returns. The two Titulos overloads give the titles the server state should produce
 * and the titles a ListView shows, so a test can compare them. Tests change server data through
 * e.Post or the e.Estado lists, then check CurrentPage, the screen text and App.Log.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using SelteVex.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Inicio, menú, navegación, cerrar sesión, bandeja de entrada y noticias (issue 4).</summary>
    public class MenuTests
    {
        /// <summary>
        /// The seeded user's phone number, also used by the server-side Titulos filter so that news
        /// addressed to this phone count as the user's.
        /// </summary>
        const string Celular = "3001234567";

        /// <summary>La app arrancada con un usuario ya validado, guardado como lo guarda el registro.</summary>
        static Escenario ConUsuario()
        {
            // The first Iniciar starts the app so the database service can be used inside
            // App.Invoke; the second Iniciar below restarts it so startup reads the rows inserted
            // here.
            var e = new Escenario();
            e.Iniciar();
            e.App.Invoke(() =>
            {
                // The user, a validation code with Validado = 1 and the preference are all written
                // before the restart, because the assertion after it expects startup to skip
                // registration.
                var db = new DataBaseService();
                db.InsertUsuario(new Usuario { NombreUsuario = "Ana", ApellidoUsuario = "Pérez", NIC = 1234567, NumeroCelular = long.Parse(Celular), CorreoElectronico = "ana@example.com", AceptaTerminosYCondiciones = true, TipoDocumento = 1, NumeroDocumento = "1010" });
                db.InsertCodigoValidacion(new CodigoValidacion { Codigovalidacion = "12345678", Fecha = DateTime.Now, Validado = 1 });
                Preferences.Set("OmitirVideo", true);
            });
            // Estado estático de una prueba anterior (en el teléfono el proceso empieza de cero).
            MainPageSingleton.GetInstance()._InboxPage = null;
            // Restarting only after the static inbox slot is cleared means the fresh start builds
            // its own inbox page.
            e.Iniciar();
            // Fails early if the seeded rows were not enough to reach the main page, since every
            // test in this class starts from there.
            Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);
            return e;
        }

        /// <summary>Abre una entrada desde el menú hamburguesa (una fila "item i: [N] Label (tap): entrada").</summary>
        internal static void Menu(Escenario e, string entrada)
        {
            // Comandos returns the screen text after tapping the menu icon, and each line is
            // matched on its own.
            var lineas = e.Comandos("tap " + e.Numero("menu.png")).Split('\n');
            // Group 1 is the bracketed element number and group 2 the trimmed label. For example
            // "item 3: [17] Label (tap): PQR" gives "17" and "PQR". If no row matches, First
            // throws and the test fails there.
            var fila = lineas.Select(l => Regex.Match(l, @"\[(\d+)\] Label \(tap\): (.*)$")).First(m => m.Success && m.Groups[2].Value.Trim() == entrada);
            e.Comandos("tap " + fila.Groups[1].Value);
        }

        /// <summary>
        /// Expected inbox or list titles from server state: news of the given type code that are
        /// active and either have no phone or belong to Celular, newest dt_Modificado first. The
        /// (bool) and (DateTime) casts throw if a seeded record lacks those fields.
        /// </summary>
        static string[] Titulos(Escenario e, string tipo)
        {
            return e.Estado.Lista("noticias").Where(n => (string)n["cd_TipoNoticia"] == tipo && (bool)n["ind_Activo"]
                    && ((string)n["cd_Telefono"] == null || (string)n["cd_Telefono"] == Celular))
                .OrderByDescending(n => (DateTime)n["dt_Modificado"]).Select(n => (string)n["ds_Titulo"]).ToArray();
        }

        /// <summary>
        /// Titles in the order the ListView shows them; the Cast throws if the items are not
        /// Noticia objects.
        /// </summary>
        static string[] Titulos(ListView lista)
        {
            return lista.ItemsSource.Cast<Noticia>().Select(n => n.ds_Titulo).ToArray();
        }

        [Fact]
        public void CadaEntradaDelMenuLlevaASuPaginaOASuEnlace()
        {
            using (var e = ConUsuario())
            {
                // Menu label paired with the page type that entry should push.
                var paginas = new (string, Type)[]
                {
                    ("Paga tu factura", typeof(PagaFacturaMenuPage)), ("Reporte de daños", typeof(ReporteDanosMenuPage)),
                    ("Puntos de pago y atención", typeof(PuntosPagoYAtencionPage)), ("Oficinas de atención", typeof(PuntosAtencionPage)),
                    ("Mantenimientos programados", typeof(MantenimientoProgramadoPage)), ("Consejos de ahorro", typeof(AhorroEnergiaPage)),
                    ("Tu información", typeof(TusDatosPage)), ("Noticias y novedades", typeof(NoticiasNovedadesMenuPage)),
                    ("PQR", typeof(PQRMenuPage)), ("Denuncia fraudes", typeof(DenunciaFraudePage)),
                    ("Verifica tu técnico", typeof(VerificacionTecnicaPage)),
                };
                foreach (var (entrada, tipo) in paginas)
                {
                    Menu(e, entrada);
                    // Checks the navigator's top page and not e.App.CurrentPage, because the
                    // pushed page sits inside the navigation stack.
                    Assert.IsType(tipo, SelteVex.App.Navigator.CurrentPage);
                    // Returns to the root page so the next Menu call starts from the main page
                    // again.
                    e.App.Invoke(() => SelteVex.App.Navigator.PopToRootAsync());
                }

                // Entries that open an external address instead of pushing a page.
                var enlaces = new[]
                {
                    ("Video atención", "https://videoatencion.example/sala"), ("Agenda tu cita", AppConfiguration.urlAgendaTuCita),
                    ("Línea de atención", AppConfiguration.urlLineaAtencion), ("Aportes voluntarios", AppConfiguration.URL_APORTE),
                };
                foreach (var (entrada, uri) in enlaces)
                {
                    Menu(e, entrada);
                    // The expected text goes through new Uri so that it matches the way the opened
                    // address is formatted in the log.
                    Assert.Equal("OPEN " + new Uri(uri), e.App.Log.Last());
                }
                // Opening the links must leave the app on the main page.
                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void UnModuloApagadoMuestraElAvisoDeMantenimiento()
        {
            using (var e = ConUsuario())
            {
                // Switches the fraud module parameter off on the server before the entry is
                // opened.
                e.Post("test/parametro", "{\"cd_Parametro\":\"IS_FRAUDEMODULE_ACTIVE\",\"ds_Valor\":\"0\"}");
                Menu(e, "Denuncia fraudes");
                Assert.IsType<TooltipPopupPage>(e.App.CurrentPage);
                Assert.Contains("en mantenimiento", e.App.Screen());
                // The warning is a popup over the main page: the navigator never moved to the
                // fraud page.
                Assert.IsType<MiEnergiMasterDetailPageDetail>(SelteVex.App.Navigator.CurrentPage);
            }
        }

        [Fact]
        public void LaBandejaAbreMarcaLeidoBorraYRefrescaConElContador()
        {
            using (var e = ConUsuario())
            {
                // The main view model keeps the unread count as a string; the seed gives 7.
                var main = MainViewModel.GetInstance();
                Assert.Equal("7", main.TotalNoticiasSinLeer);

                e.Comandos("tap " + e.Numero("mensajes.png"));
                var inbox = Assert.IsType<InboxPage>(e.App.CurrentPage);
                // The inbox lists type "2" news in the same newest-first order the server-side
                // filter produces.
                Assert.Equal(Titulos(e, "2"), Titulos(e.App.Find<ListView>()));

                e.Comandos("tap " + e.Numero("Pago recibido"));
                Assert.IsType<NoticiaNovedadPage>(e.App.CurrentPage);
                Assert.Contains("Recibimos el pago", e.App.Screen());
                e.Comandos("back");
                // Going back must return the same InboxPage instance, whose row for the opened
                // message now shows it as read.
                Assert.Same(inbox, e.App.CurrentPage);
                Assert.Contains("Leída: True", e.App.Screen());

                // Eliminar el primero ("Su factura de noviembre...") y confirmar.
                e.Comandos("tap " + e.Numero("Eliminar"), "ok");
                Assert.DoesNotContain("Su factura de noviembre", e.App.Screen());
                // The server records the deletion in noticiasBorradas under the deleted news id,
                // 1.
                Assert.Contains(e.Estado.Lista("noticiasBorradas"), b => (int)b["id_Noticias"] == 1);

                // A copy of news 1 with a new id, a new title and a current dt_Modificado, so it
                // sorts first after the refresh.
                var nueva = (JObject)e.Estado.Lista("noticias").First(n => (int)n["id_Noticias"] == 1).DeepClone();
                nueva["id_Noticias"] = 50;
                nueva["ds_Titulo"] = "Mensaje nuevo";
                nueva["dt_Modificado"] = DateTime.Now;
                e.Estado.Lista("noticias").Add(nueva);
                e.Comandos("refresh " + e.Numero("ListView"));
                // The new message comes first and the deleted one is gone, which shows that the
                // refresh reloads from the server.
                Assert.Equal(new[] { "Mensaje nuevo", "Pago recibido", "Bienvenido a la app" }, Titulos(e.App.Find<ListView>()));

                e.Comandos("back");
                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);
                // 7 - una leída - una borrada + una nueva.
                Assert.Equal("6", main.TotalNoticiasSinLeer);
                // The same count must also show on the main page's label.
                Assert.Contains("Label: 6", e.App.Screen());
            }
        }

        [Fact]
        public void CadaListaDeNoticiasMuestraLasDeSuTipoYMarcaLaLeida()
        {
            using (var e = ConUsuario())
            {
                // Each row pairs the button that opens a list, the page type expected and the
                // titles it should hold; the general list merges types "1" and "3".
                Menu(e, "Noticias y novedades");
                var listas = new (string, Type, string[])[]
                {
                    ("Button: Noticias y novedades", typeof(NoticiasNovedadesListaPage), Titulos(e, "1").Concat(Titulos(e, "3")).ToArray()),
                    ("Otras noticias", typeof(OtrasNoticiasPage), Titulos(e, "1")),
                    ("Boletines de prensa", typeof(BoletinesPrensaPage), Titulos(e, "3")),
                };
                foreach (var (boton, tipo, titulos) in listas)
                {
                    e.Comandos("tap " + e.Numero(boton));
                    Assert.IsType(tipo, e.App.CurrentPage);
                    // Both sides are sorted because only the set of titles is checked here, not
                    // their order.
                    Assert.Equal(titulos.OrderBy(t => t), Titulos(e.App.Find<ListView>()).OrderBy(t => t));
                    // Pops back to the news menu so the next button can be tapped.
                    e.App.Invoke(() => SelteVex.App.Navigator.PopAsync());
                }

                e.Comandos("tap " + e.Numero("Boletines de prensa"));
                e.Comandos("refresh " + e.Numero("ListView"));
                // The newest bulletin by dt_Modificado, whose read flag is checked after opening
                // one item.
                string titulo = Titulos(e, "3")[0];
                e.Comandos("tap " + e.Numero("Frame (tap)"));
                Assert.IsType<NoticiaNovedadPage>(e.App.CurrentPage);
                e.Comandos("back");
                var vm = (BoletinesPrensaViewModel)e.App.CurrentPage.BindingContext;
                Assert.True(vm.NoticiasNovedadesLista.Single(n => n.ds_Titulo == titulo).leida);
                // Single on "every other title" requires the bulletin list to hold exactly two
                // items, so only the opened one may be marked read.
                Assert.False(vm.NoticiasNovedadesLista.Single(n => n.ds_Titulo != titulo).leida);
            }
        }

        [Fact]
        public void ElInicioCargaFavoritosYAvisaDelCambioDePoliza()
        {
            using (var e = ConUsuario())
            {
                const string api = "DesktopModules/Gateway.AppMobileExterno/API/";
                // Registers the user on the server and subscribes the policy as a favorite, so the
                // server has a user and a favorite to return.
                e.Post(api + "Registro/Save", "{\"Email\":\"ana@example.com\",\"CellphoneNumber\":\"" + Celular + "\",\"numPoliza\":\"1234567\",\"LegalTerms\":true,\"ContactName\":\"Ana Pérez\"}");
                e.Post("Gateway.Seguridad.AdministracionPolizas/API/NicFavorito/Suscribir", "{\"Nic\":\"1234567\",\"CorreoElectronico\":\"ana@example.com\"}");

                // Single requires exactly one user on the server; its id is copied into the local
                // user so the restart loads that user's favorites.
                int idDnn = (int)e.Estado.Lista("usuarios").Single()["id_UsuarioDnn"];
                e.App.Invoke(() =>
                {
                    var db = new SelteVex.DataBase.DataAccess();
                    var usuario = db.GetListUsuario().Single();
                    usuario.IdUsuarioDnn = idDnn;
                    db.Update(usuario);
                });
                e.Iniciar();
                // After the restart exactly one favorite is loaded, and it is also the default
                // policy.
                Assert.Equal("1234567", Assert.Single(SelteVex.App.ListaFavoritos).Nic);
                Assert.Equal("1234567", SelteVex.App.PolizaDefault.Nic);

                // Al terminar el registro App.NIC es el texto escrito: aquí una referencia anterior.
                e.App.Invoke(() =>
                {
                    SelteVex.App.NIC = "0010234567";
                    // Replacing MainPage rebuilds the master-detail page, so its startup checks
                    // run again with the older-format NIC.
                    Application.Current.MainPage = new MiEnergiMasterDetailPage();
                });
                // The policy-change popup must appear exactly when VersionTracking reports a first
                // launch ever, and not otherwise.
                Assert.Equal(VersionTracking.IsFirstLaunchEver, e.App.CurrentPage is PopUpCambioPoliza);
            }
        }

        [Fact]
        public void LaBandejaSeVuelveAAbrirTrasSalirConPopToRoot()
        {
            using (var e = ConUsuario())
            {
                // The inbox is opened first, so the later PopToRoot leaves the app from a state
                // where the inbox was shown.
                e.Comandos("tap " + e.Numero("mensajes.png"));
                // Desde la bandeja: menú -> noticias -> lista; atrás vuelve a la raíz (PopToRoot).
                Menu(e, "Noticias y novedades");
                e.Comandos("tap " + e.Numero("Button: Noticias y novedades"), "back");
                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);

                // Opening the inbox a second time must push a new InboxPage and not leave the app
                // on the main page.
                e.Comandos("tap " + e.Numero("mensajes.png"));
                Assert.IsType<InboxPage>(e.App.CurrentPage);
            }
        }
    }
}
