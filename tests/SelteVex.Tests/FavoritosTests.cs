/*
 * UI tests for the user-data page and its favourite policies. ConFavoritos registers a user and
 * its policies on the scenario's server, stores the matching user and validation code in the phone
 * database, resets the static policy filter and starts the app again. Each test then opens the
 * page through Menu and drives it with text commands that address elements by their [N] index;
 * Junto finds that index next to a visible label. Assertions check the rendered screen, the
 * server's favourites read through Favorito, and in one case the static App.ListaFavoritos.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Tu información: datos del usuario y pólizas favoritas (issue 5).</summary>
    public class FavoritosTests
    {
        /// <summary>
        /// Used in every server body here and compared against stored favourites, so it must stay
        /// identical in all of them.
        /// </summary>
        const string Correo = "ana@example.com";

        /// <summary>
        /// La app en el inicio con un usuario registrado en el servidor y validado en el teléfono,
        /// con esas pólizas favoritas (la primera es la del registro, sin alias).
        /// </summary>
        internal static Escenario ConFavoritos(params string[] polizas)
        {
            // The server calls run before any start, so the first start already sees the user and
            // its policies on the server.
            var e = new Escenario();
            // Only the first policy goes into the registration; the loop below also subscribes it,
            // so each listed policy ends with the alias SIN ALIAS.
            e.Post("DesktopModules/Gateway.AppMobileExterno/API/Registro/Save", "{\"Email\":\"" + Correo + "\",\"CellphoneNumber\":\"3001234567\",\"numPoliza\":\"" + polizas[0] + "\",\"LegalTerms\":true,\"ContactName\":\"Ana Pérez\"}");
            foreach (var poliza in polizas)
            {
                e.Post("Gateway.Seguridad.AdministracionPolizas/API/NicFavorito/Suscribir", "{\"Nic\":\"" + poliza + "\",\"CorreoElectronico\":\"" + Correo + "\"}");
                e.Post("Gateway.Seguridad.AdministracionPolizas/API/DatosEnergy/UpdateAlias", "{\"poliza\":\"" + poliza + "\",\"email\":\"" + Correo + "\",\"alias\":\"SIN ALIAS\"}");
            }
            // Single() fails unless exactly one user exists, so this method expects a fresh
            // scenario; the id links the local user to the server's.
            int id = (int)e.Estado.Lista("usuarios").Single()["id_UsuarioDnn"];
            // This first start gives a running app whose thread the database and preference writes
            // below run on.
            e.Iniciar();
            e.App.Invoke(() =>
            {
                // The user row and a code with Validado = 1 mark the phone as already validated,
                // so the later start skips registration.
                var db = new DataBaseService();
                db.InsertUsuario(new Usuario { NombreUsuario = "Ana", ApellidoUsuario = "Pérez", NIC = long.Parse(polizas[0]), NumeroCelular = 3001234567, CorreoElectronico = Correo, AceptaTerminosYCondiciones = true, TipoDocumento = 1, NumeroDocumento = "1010", IdUsuarioDnn = id });
                db.InsertCodigoValidacion(new CodigoValidacion { Codigovalidacion = "12345678", Fecha = DateTime.Now, Validado = 1 });
                // Preferences.Set("OmitirVideo", true) keeps the start from showing the video and
                // going straight to the start page.
                Preferences.Set("OmitirVideo", true);
            });
            // Filtro de pólizas de una prueba anterior (en el teléfono el proceso empieza de cero).
            SelteVex.App.Polizas = "Todas";
            // Both statics are written because they are process-wide and a test in this process
            // may have left another filter.
            SelteVex.App.PolizasStr = "(Todas)";
            // The second start runs the start logic again, now with the local user in place.
            e.Iniciar();
            return e;
        }

        /// <summary>El [N] del elemento (con ese texto) más cercano a la línea que contiene la marca.</summary>
        internal static int Junto(Escenario e, string marca, string elemento)
        {
            // Lines are trimmed so that the StartsWith("[") check below ignores indentation.
            var lineas = e.App.Screen().Split('\n').Select(l => l.Trim()).ToArray();
            // Only the first line containing the mark counts; a label repeated further down is
            // ignored.
            int i = Array.FindIndex(lineas, l => l.Contains(marca));
            Assert.True(i >= 0, "No está en pantalla: " + marca + "\n" + string.Join("\n", lineas));
            var linea = lineas.Select((l, j) => (l, j)).Where(x => x.l.StartsWith("[") && x.l.Contains(elemento)).OrderBy(x => Math.Abs(x.j - i)).First().l;
            // Reads the digits between the leading '[' and the first ']', e.g. "[12] Grid (tap)"
            // gives 12.
            return int.Parse(linea.Substring(1, linea.IndexOf(']') - 1));
        }

        /// <summary>Abre una entrada del menú de la página de inicio.</summary>
        internal static void Menu(Escenario e, string entrada)
        {
            // Menu entries are tapped through the Grid nearest their label, not through the label
            // itself.
            e.Comandos("tap " + Junto(e, "Label: " + entrada, "Grid (tap)"));
        }

        /// <summary>
        /// Returns null when the server has no favourite with that Nic; SingleOrDefault throws if
        /// the server holds two.
        /// </summary>
        static JObject Favorito(Escenario e, string nic)
        {
            return e.Estado.Lista("favoritos").OfType<JObject>().SingleOrDefault(f => (string)f["Nic"] == nic);
        }

        /// <summary>
        /// Fields are found by their placeholder text, and the alias is typed before the policy.
        /// </summary>
        static void Agregar(Escenario e, string alias, string poliza)
        {
            e.Comandos("tap " + e.Numero("add_tool.png"));
            e.Comandos("type " + e.Numero("Alias") + " " + alias, "type " + e.Numero("Póliza") + " " + poliza, "tap " + e.Numero("Aceptar"));
        }

        /// <summary>
        /// The address and "Ref. Anterior" texts are not posted by ConFavoritos, yet the test
        /// expects them on screen next to each policy.
        /// </summary>
        [Fact]
        public void TuInformacionMuestraLosDatosYLasPolizas()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                Menu(e, "Tu información");
                Assert.IsType<TusDatosPage>(e.App.CurrentPage);
                string pantalla = e.App.Screen();
                foreach (var texto in new[] { "Ana Pérez", "3001234567", Correo, "1234567", "Calle 30 # 17-45", "(Ref. Anterior 0010234567)", "2345678", "(Ref. Anterior 0010345678)" })
                {
                    Assert.Contains(texto, pantalla);
                }
            }
        }

        [Fact]
        public void AgregarUnaPolizaLaGuardaConSuAlias()
        {
            using (var e = ConFavoritos("1234567"))
            {
                Menu(e, "Tu información");
                // La póliza solo admite dígitos: "abc" no queda escrito y la página pide la póliza.
                e.Comandos("tap " + e.Numero("add_tool.png"));
                // The command sequence continues to the Aceptar tap even though the typed letters
                // were refused.
                e.Comandos("type " + e.Numero("Póliza") + " abc", "tap " + e.Numero("Aceptar"));
                Assert.Contains("El campo póliza no puede estar vacío", e.App.Screen());
                // "ok" closes the alert, and Cancelar leaves the form before the valid entry is
                // made.
                e.Comandos("ok");
                e.Comandos("tap " + e.Numero("Cancelar"));

                Agregar(e, "Casa", "2345678");
                Assert.IsType<TusDatosPage>(e.App.CurrentPage);
                Assert.Contains("Label: Casa", e.App.Screen());
                // The alias is kept as typed ("Casa"), unlike the edit page, which stores it in
                // upper case.
                Assert.Equal("Casa", (string)Favorito(e, "2345678")["Alias"]);
                // App.ListaFavoritos is checked as well, so the in-memory list is updated too and
                // not only the screen.
                Assert.Contains("2345678", SelteVex.App.ListaFavoritos.Select(f => f.Nic));
            }
        }

        [Fact]
        public void UnaPolizaQueNoExisteSeRechazaConElMensajeDelServidor()
        {
            using (var e = ConFavoritos("1234567"))
            {
                Menu(e, "Tu información");
                // The number 9999999 does not exist on the server, so the text shown comes from
                // the server's reply.
                Agregar(e, "Otra", "9999999");
                Assert.Contains("La póliza 9999999 no existe.", e.App.Screen());
                // Nothing is stored for the rejected policy.
                Assert.Null(Favorito(e, "9999999"));
            }
        }

        [Fact]
        public void CambiarElAliasLoGuardaEnMayusculasDeNueveCaracteres()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                Menu(e, "Tu información");
                // The edit button is chosen next to the second policy's label, so the first
                // policy's button is not used.
                e.Comandos("tap " + Junto(e, "Label: 2345678", "EditAlias"));
                Assert.IsType<EditFavorite2Page>(e.App.CurrentPage);
                // Más de nueve caracteres: se rechaza y queda el alias anterior.
                e.Comandos("type " + e.Numero("Alias") + " oficina central");
                // The alias shown after the long input is still the one from ConFavoritos.
                Assert.Contains("SIN ALIAS", e.App.Screen());
                // "Oficina" has seven characters, so it is accepted; the Grid tap saves it.
                e.Comandos("type " + e.Numero("Alias") + " Oficina", "tap " + e.Numero("Grid (tap)"));

                Assert.IsType<TusDatosPage>(e.App.CurrentPage);
                Assert.Contains("Label: OFICINA", e.App.Screen());
                // The server receives the upper-case form, the same as the screen.
                Assert.Equal("OFICINA", (string)Favorito(e, "2345678")["Alias"]);
            }
        }

        [Fact]
        public void BorrarQuitaLasPolizasSeleccionadas()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                Menu(e, "Tu información");
                // Only the switch next to 2345678 is toggled before the trash tap, so only that
                // policy is selected.
                e.Comandos("toggle " + Junto(e, "Label: 2345678", "Switch"), "tap " + e.Numero("trash.png"));
                Assert.Contains("¿Desea eliminar las pólizas seleccionadas?", e.App.Screen());
                // The confirmation must be accepted with "ok"; the deletion is checked after it.
                e.Comandos("ok");

                Assert.DoesNotContain("2345678", e.App.Screen());
                Assert.Null(Favorito(e, "2345678"));
                // The unselected policy must still be present, so deletion is limited to the
                // selection.
                Assert.NotNull(Favorito(e, "1234567"));
            }
        }

        [Fact]
        public void BorrarSinSeleccionAvisaYNoBorraNada()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                Menu(e, "Tu información");
                e.Comandos("tap " + e.Numero("trash.png"));
                Assert.Contains("Seleccione al menos una póliza para eliminar.", e.App.Screen());
                // Both favourites posted by ConFavoritos remain on the server.
                Assert.Equal(2, e.Estado.Lista("favoritos").Count);
            }
        }

        [Fact]
        public void UnaReferenciaAnteriorSeAgregaComoLaPolizaActualYSeAvisa()
        {
            using (var e = ConFavoritos("1234567"))
            {
                Menu(e, "Tu información");
                // A former reference (Ref. Anterior) is entered instead of a current policy
                // number.
                Agregar(e, "Local", "0010456789");

                // Instead of returning to the list, the app shows a pop-up with the current number
                // that the reference maps to.
                Assert.IsType<PopUpCambioPolizaPQR>(e.App.CurrentPage);
                Assert.Contains("En adelante su numero de poliza será: 3456789.", e.App.Screen());
                // The list only shows the new policy after the pop-up is accepted.
                e.Comandos("tap " + e.Numero("Aceptar"));
                Assert.Contains("Label: 3456789", e.App.Screen());
                Assert.Equal("Local", (string)Favorito(e, "3456789")["Alias"]);
                // The favourite is stored only under the current number, and the typed alias moves
                // with it.
                Assert.Null(Favorito(e, "0010456789"));
            }
        }

        [Fact]
        public void EditFavoritePageMuestraElAliasDelFavoritoYAceptaUnTextoVacio()
        {
            // ConFavoritos is used only so that the app runs; the page is built directly with its
            // own favourite.
            using (var e = ConFavoritos("1234567"))
            {
                string inicial = null;
                Entry alias = null;
                // The page is built and edited on the app's thread; values are copied into locals
                // and checked afterwards on the test thread.
                e.App.Invoke(() =>
                {
                    alias = new EditFavoritePage(new ResponseFavorites { Nic = "1234567", Alias = "CASA" }).FindByName<Entry>("eAlias");
                    inicial = alias.Text;
                    // Setting the text to null must not record an error; App.Errors is checked
                    // empty below.
                    alias.Text = null;
                    alias.Text = "casa";
                });
                Assert.Equal("CASA", inicial);
                // Typing lower case still leaves "CASA", so the entry shows its text in upper
                // case.
                Assert.Equal("CASA", alias.Text);
                Assert.Empty(e.App.Errors);
            }
        }
    }
}
