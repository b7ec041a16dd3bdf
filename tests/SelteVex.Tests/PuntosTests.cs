/*
 * Tests the map of payment and attention points: nearby pins, search, filters, lists, pin details
 * and GPS failures. AlMenu registers a user through the registration screens, reads the PIN from
 * server state and ends on the main menu; PqrTests uses it too. Tocable finds an element's number
 * from the screen text, and Tocar taps it. Pines and Centro read the map's pin labels and the
 * centre of its visible region. Tests set SELTEVEX_GPS to "none" or to a "lat,lon" pair and always
 * clear it in finally, so later tests get the default position again.
 */
using System;
using System.Linq;
using SelteVex.CustomRenderers;
using SelteVex.View;
using Xamarin.Forms.Maps;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Puntos de pago y oficinas de atención en el mapa (GPS por omisión: 10.3910,-75.4794).</summary>
    public class PuntosTests
    {
        /// <summary>Registra un usuario por la pantalla de registro y deja la app en el menú principal.</summary>
        internal static void AlMenu(Escenario e)
        {
            // Starting a new Escenario opens the registration screen, whose fields are filled in
            // by their shown text.
            e.Iniciar();
            e.Comandos("type " + e.Numero("Nombre y apellido") + " Ana Pérez", "type " + e.Numero("Póliza") + " 1234567",
                "type " + e.Numero("Celular") + " 3001234567", "type " + e.Numero("Correo") + " ana@correo.example",
                "pick " + e.Numero("Tipo documento") + " 0", "type " + e.Numero("Número documento") + " 1047382910");
            // The tappable grid opens the date entry; 10, 05 and 1990 go into elements 1, 2 and 3
            // of that screen.
            Tocar(e, "Grid (tap)");
            e.Comandos("type 1 10", "type 2 05", "type 3 1990");
            Tocar(e, "Aceptar");
            Tocar(e, "Registro");
            // The PIN comes from the last user in server state, so registration must have reached
            // the server first.
            string pin = (string)e.Estado.Lista("usuarios").Last()["Pin"];
            e.Comandos("type " + e.Numero("Código de validación") + " " + pin);
            Tocar(e, "Aceptar");
            // Dismisses the alert shown after validation.
            e.Comandos("ok");
            Assert.IsType<MiEnergiMasterDetailPage>(e.App.Application.MainPage);
        }

        /// <summary>El número [N] del último elemento numerado antes de la línea que tiene el texto.</summary>
        internal static int Tocable(Escenario e, string texto)
        {
            // Stays 0 until the first numbered line, so matching text above any number is ignored.
            int numero = 0;
            foreach (var linea in e.App.Screen().Split('\n').Select(l => l.Trim()))
            {
                // A line like "[12] Grid (tap)" sets numero to 12, and a later line holding the
                // text returns 12 even if it has no number of its own.
                if (linea.StartsWith("["))
                    numero = int.Parse(linea.Substring(1, linea.IndexOf(']') - 1));
                if (numero > 0 && linea.Contains(texto))
                    return numero;
            }
            // Includes the whole screen in the message so a failing lookup shows what was visible.
            throw new InvalidOperationException("No está en pantalla: " + texto + "\n" + e.App.Screen());
        }

        /// <summary>Toca el elemento que muestra el texto (ver Tocable).</summary>
        internal static string Tocar(Escenario e, string texto)
        {
            return e.Comandos("tap " + Tocable(e, texto));
        }

        internal static string[] Pines(Escenario e)
        {
            // Pin labels in the map's order; the tests compare this order exactly.
            return e.App.Find<Map>().Pins.Select(p => p.Label).ToArray();
        }

        static Position Centro(Escenario e)
        {
            return e.App.Find<Map>().VisibleRegion.Center;
        }

        [Fact]
        public void ElMapaMuestraLosPuntosCercanosDelServidor()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Puntos de pago y atención");

                Assert.IsType<PuntosPagoYAtencionPage>(e.App.CurrentPage);
                // With no GPS override the map centres on the default position.
                Assert.Equal(new Position(10.3910, -75.4794), Centro(e));
                var mapa = e.App.Find<CustomMap>();
                // Los nueve puntos a menos de 3 km (no los del Centro ni Bocagrande) y la posición.
                Assert.Equal(9, mapa.CustomPins.Count);
                Assert.DoesNotContain("Oficina Centro", Pines(e));
                Assert.Equal("Posición seleccionada", Pines(e).Last());
                // Every custom pin carries a positive point id.
                Assert.All(mapa.CustomPins, p => Assert.True(p.idPunto > 0));
            }
        }

        [Fact]
        public void BuscarQueBuscasFiltrosListasYBuscarEnEstaArea()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Puntos de pago y atención");
                // Kept so the same search box can be typed into twice.
                int busqueda = e.Numero("Buscar oficinas y puntos de pago");

                // La búsqueda por nombre lista dos Efecty; tocar uno lleva el mapa allí.
                var pantalla = e.Comandos("type " + busqueda + " efecty");
                Assert.Contains("ListView: 2 items", pantalla);
                e.Comandos("item " + e.Numero("ListView: 2 items") + " 1");
                Assert.Equal(new Position(10.3835, -75.496), Centro(e));
                // A search with no match shows no result list at all.
                Assert.DoesNotContain("ListView", e.Comandos("type " + busqueda + " zzz"));

                // ¿Qué buscas? > Oficinas de atención: las oficinas (también la que recibe pagos).
                Tocar(e, "¿Qué buscas?");
                Tocar(e, "Oficinas de atención");
                Assert.Equal(new[] { "Oficina Ternera", "Oficina Mall Plaza (pagos y atención)", "Posición seleccionada" }, Pines(e));

                // Filtros: se enciende Efecty y se apagan las oficinas.
                Tocar(e, "Filtros");
                // Each switch is found by the label beside it, then Buscar applies the filters.
                e.Comandos("toggle " + Tocable(e, "Punto de pago Efecty"), "toggle " + Tocable(e, "Label: Oficina de atención"), "tap " + e.Numero("Buscar"));
                Assert.Equal(new[] { "Efecty Alcibia", "Oficina Mall Plaza (pagos y atención)", "Efecty Bosque", "Posición seleccionada" }, Pines(e));

                // Listas: "Ir" abre la ruta; tocar una fila centra el mapa en ese punto.
                Tocar(e, "Listas");
                Tocar(e, "ic_ir");
                // The route starts at the current position, written as 10.391.
                Assert.Contains("OPEN http://maps.google.com/maps?saddr=10.391,-75.4794&daddr=10.3898,-75.4822&directionsmode=transit", e.App.Log);
                Tocar(e, "Listas");
                e.Comandos("item " + e.Numero("ListView") + " 1");
                Assert.Equal(new Position(10.3925, -75.4835), Centro(e));

                // Buscar en esta área, tras tocar el mapa en el Centro; el GPS vuelve a la posición.
                e.Comandos("tap " + e.Numero("Map:") + " 10.4236 -75.549", "tap " + e.Numero("Buscar en esta área"));
                Assert.Equal(new[] { "Oficina Centro", "Oficina Bocagrande", "Supergiros Bocagrande", "Posición seleccionada" }, Pines(e));
                Tocar(e, "ic_gps_actual");
                // The GPS button returns to the default position with its nine nearby points plus
                // the position pin.
                Assert.Equal(10, Pines(e).Length);
            }
        }

        [Fact]
        public void UnPinAbreSuDetalleConFotoYRuta()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Puntos de pago y atención");
                Tocar(e, "Pin: Oficina Ternera");

                var pantalla = e.App.Screen();
                Assert.IsType<DetallePinPage>(e.App.CurrentPage);
                Assert.Contains("Label: Centro de atención", pantalla);
                Assert.Contains("Servicios: Atención de PQR", pantalla);
                // The photo address is the points-container base plus the file name.
                string foto = SelteVex.AppConfiguration.UrlContainerPuntosPagoAtencion + "oficina-ternera.jpg";
                Assert.Contains("Image (tap): " + foto, pantalla);
                Tocar(e, foto);
                Tocar(e, "¿Cómo llegar?");
                // Tapping the photo logs a PHOTOS entry, and "¿Cómo llegar?" opens a route from
                // the default position to the point.
                Assert.Contains("PHOTOS " + foto, e.App.Log);
                Assert.Contains(e.App.Log, l => l.StartsWith("OPEN http://maps.google.com/maps?saddr=10.391,-75.4794&daddr=10.3905,-75.479"));
            }
        }

        /// <summary>
        /// The alert logged whenever the location cannot be obtained.
        /// </summary>
        const string SinUbicacion = "ALERT Servicios de ubicación de Google: Al parecer su dispositivo presenta problemas para obtener la ubicación.";

        [Fact]
        public void SinPosicionGpsComoLlegarLoAvisaSinRomperLaApp()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Puntos de pago y atención");
                Tocar(e, "Pin: Oficina Ternera");
                // GPS is switched off only after the pin page has loaded with a position.
                Environment.SetEnvironmentVariable("SELTEVEX_GPS", "none");
                try
                {
                    Tocar(e, "¿Cómo llegar?");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SELTEVEX_GPS", null);
                }
                Assert.Contains(SinUbicacion, e.App.Log);
                // No route is opened without a position.
                Assert.DoesNotContain(e.App.Log, l => l.StartsWith("OPEN http://maps"));
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void SinPosicionGpsLaRutaDeUnaOficinaLoAvisaSinRomperLaApp()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                // GPS is off for the whole flow, including opening the offices page.
                Environment.SetEnvironmentVariable("SELTEVEX_GPS", "none");
                try
                {
                    Tocar(e, "Oficinas de atención");
                    e.Comandos("ok");
                    // Tapping the map gives a search position, so offices are found even without
                    // GPS.
                    e.Comandos("tap " + e.Numero("Map:") + " 10.3910 -75.4794", "tap " + e.Numero("Buscar en esta área"));
                    Assert.Contains("Oficina Ternera", Pines(e));
                    Tocar(e, "ic_ir");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SELTEVEX_GPS", null);
                }
                // Exactly two location alerts are logged across opening the page and tapping
                // ic_ir.
                Assert.Equal(2, e.App.Log.Count(l => l == SinUbicacion));
                Assert.DoesNotContain(e.App.Log, l => l.StartsWith("OPEN http://maps"));
                Assert.IsType<PuntosAtencionPage>(e.App.CurrentPage);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void UnPuntoConLlavesEnSuNombreSeMuestraTalCual()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                lock (e.Estado.Bloqueo)
                {
                    // Renames a seeded point on the server before the page loads it.
                    e.Estado.Lista("puntos").OfType<Newtonsoft.Json.Linq.JObject>().Single(p => (string)p["centro"] == "Oficina Ternera")["centro"] = "Oficina Ternera {24 horas}";
                }
                Tocar(e, "Puntos de pago y atención");
                Tocar(e, "Listas");
                // The name shows with its braces intact, and no error is recorded.
                Assert.Contains("Label: Oficina Ternera {24 horas}", e.App.Screen());
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void LasOficinasSoloMuestranOficinasYSeFiltran()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Oficinas de atención");
                Assert.IsType<PuntosAtencionPage>(e.App.CurrentPage);
                // Here the position pin comes before the office.
                Assert.Equal(new[] { "Posición seleccionada", "Oficina Ternera" }, Pines(e));

                Tocar(e, "Filtros");
                Assert.IsType<PuntosAtencionFiltrarPage>(e.App.CurrentPage);
                // Turning off the switch that is currently on and searching leaves only the
                // position pin.
                e.Comandos("toggle " + Tocable(e, "Switch: on"), "tap " + e.Numero("Buscar"));
                Assert.Equal(new[] { "Posición seleccionada" }, Pines(e));

                Tocar(e, "Filtros");
                // Clearing filters and searching brings the office back.
                e.Comandos("tap " + e.Numero("Limpiar filtros"));
                e.Comandos("tap " + e.Numero("Buscar"));
                Assert.Equal(new[] { "Oficina Ternera", "Posición seleccionada" }, Pines(e));
            }
        }

        [Fact]
        public void ElMenuDePuntosAbreElMapaYLasOficinas()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                // Pushes the points menu page straight onto the navigator on the app thread.
                e.App.Invoke(() => SelteVex.App.Navigator.PushAsync(new PuntosPagoYAtencionMenuPage()));
                e.Comandos("item " + e.Numero("ListView") + " 0");
                Assert.IsType<PuntosPagoYAtencionPage>(e.App.CurrentPage);
                e.Comandos("back");
                // After going back to the menu, row 1 opens the offices page.
                e.Comandos("item " + e.Numero("ListView") + " 1");
                Assert.IsType<PuntosAtencionPage>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void SinPuntosCercaLoAvisaYSoloQuedaLaPosicion()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                // A position far from every seeded point.
                Environment.SetEnvironmentVariable("SELTEVEX_GPS", "4.6097,-74.0817");
                try
                {
                    var pantalla = Tocar(e, "Puntos de pago y atención");
                    Assert.Contains("No hay puntos de pago y atención en la zona.", pantalla);
                    // Dismisses the no-points alert before the pins are read.
                    e.Comandos("ok");
                    Assert.Equal(new[] { "Posición seleccionada" }, Pines(e));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SELTEVEX_GPS", null);
                }
            }
        }

        [Fact]
        public void UnPuntoSinFotoLoDiceYMuestraSusFormasDePago()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Puntos de pago y atención");
                Tocar(e, "Pin: Supergiros Los Ejecutivos");
                var pantalla = e.App.Screen();
                Assert.Contains("Foto no disponible", pantalla);
                // Carriage returns are removed so the check works with either line ending; the
                // label must end its line as just "Punto de pago".
                Assert.Contains("Label: Punto de pago\n", pantalla.Replace("\r", ""));
                Assert.Contains("Formas de pago:", pantalla);
                // A payment point lists payment methods and no services.
                Assert.DoesNotContain("Servicios:", pantalla);
            }
        }

        [Fact]
        public void ElGpsDeLasOficinasNoRepiteLosPines()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Oficinas de atención");
                Tocar(e, "ic_gps_actual");
                Tocar(e, "ic_gps_actual");
                // Tapping the GPS button twice must not add duplicate pins.
                Assert.Equal(new[] { "Posición seleccionada", "Oficina Ternera" }, Pines(e));
            }
        }
    }
}
