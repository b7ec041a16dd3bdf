/*
 * Tests for the scheduled-maintenance map and the saving-tips carousel, driven from the app menu
 * through AlMenu, Tocar and Pines from PuntosTests. Maintenance entries within range of the GPS
 * point are shown as pins and list rows ordered by date; picking a row or search result centres
 * the map, and "Buscar en esta área" reloads the pins around a tapped point. The tips come from
 * the server's consejos list, where only entries with estado true are shown; one test changes that
 * list under its lock. One test runs under a culture with a comma decimal separator to check
 * positions are still read correctly.
 */
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteVex.View;
using Xamarin.Forms.Maps;
using Xunit;
using static SelteVex.Tests.PuntosTests;

namespace SelteVex.Tests
{
    /// <summary>Mantenimientos programados cerca del GPS (10.3910,-75.4794) y consejos de ahorro.</summary>
    public class MantenimientosTests
    {
        [Fact]
        public void LosMantenimientosCercanosEnMapaListaYBusqueda()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                var pantalla = Tocar(e, "Mantenimientos programados");
                Assert.IsType<MantenimientoProgramadoPage>(e.App.CurrentPage);
                // Los tres a menos de 3 km, por fecha, en el mapa y en la lista.
                Assert.Equal(new[] { "Alcibia, Los Ejecutivos", "Ternera, San José de los Campanos", "El Bosque, Zaragocilla", "Posición seleccionada" }, Pines(e));
                Assert.Contains("ListView: 3 items", pantalla);

                // Row index 2 is the third entry, El Bosque; the map centres on its position, the
                // same one the comma-decimal test finds by searching "bosque".
                e.Comandos("item " + e.Numero("ListView: 3 items") + " 2");
                Assert.Equal(new Position(10.3835, -75.4955), e.App.Find<Map>().VisibleRegion.Center);

                // The search ignores case: "ternera" finds the Ternera entry, and its row 0
                // centres the map on that entry.
                pantalla = e.Comandos("type " + e.Numero("Buscar mantenimientos") + " ternera");
                Assert.Contains("ListView: 1 items", pantalla);
                e.Comandos("item " + e.Numero("ListView: 1 items") + " 0");
                Assert.Equal(new Position(10.3868, -75.478), e.App.Find<Map>().VisibleRegion.Center);

                // The map tap sets a new point and the search around it replaces the pins with two
                // other maintenance sites.
                e.Comandos("tap " + e.Numero("Map:") + " 10.4005 -75.5531", "tap " + e.Numero("Buscar en esta área"));
                Assert.Equal(new[] { "Bocagrande, Castillogrande", "Pie de la Popa, Lo Amador", "Posición seleccionada" }, Pines(e));
            }
        }

        [Fact]
        public void LosConsejosDelServidorEnElCarrusel()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                var pantalla = Tocar(e, "Consejos de ahorro");
                Assert.IsType<AhorroEnergiaPage>(e.App.CurrentPage);
                // El consejo con estado false no se sirve.
                Assert.Contains("Carousel: item 0 of 4", pantalla);
                Assert.Contains("Cierra la llave mientras te cepillas", pantalla);
                Assert.DoesNotContain("No hay registros para mostrar.", pantalla);
            }
        }

        [Fact]
        public void UnConsejoAbreSuDescripcion()
        {
            using (var e = new Escenario())
            {
                AlMenu(e);
                Tocar(e, "Consejos de ahorro");
                // Moves the carousel to item 2 so that the tip's text can be tapped.
                e.Comandos("pick " + e.Numero("Carousel") + " 2");
                var pantalla = Tocar(e, "Revisa las fugas");
                Assert.IsType<DescripcionPage>(e.App.CurrentPage);
                Assert.Contains("Un sanitario con fuga puede perder 200 litros al día.", pantalla);
            }
        }

        [Fact]
        public void SinConsejosVigentesDiceQueNoHayRegistros()
        {
            using (var e = new Escenario())
            {
                // The server state is shared with the running server, so the change is made under
                // its lock.
                lock (e.Estado.Bloqueo)
                {
                    // All tips are set inactive, so the server serves none.
                    foreach (var consejo in e.Estado.Lista("consejos").OfType<JObject>())
                        consejo["estado"] = false;
                }
                AlMenu(e);
                var pantalla = Tocar(e, "Consejos de ahorro");
                Assert.Contains("No hay registros para mostrar.", pantalla);
                // An empty carousel and the empty-list message are shown together.
                Assert.Contains("Carousel: 0 items", pantalla);
            }
        }

        [Fact]
        public void ConComaDecimalElResultadoDeBusquedaCentraBien()
        {
            var cultura = CultureInfo.DefaultThreadCurrentCulture;
            // es-CO uses a comma decimal separator, so a position read from text with the current
            // culture would come out wrong.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-CO");
            try
            {
                using (var e = new Escenario())
                {
                    AlMenu(e);
                    Tocar(e, "Mantenimientos programados");
                    e.Comandos("type " + e.Numero("Buscar mantenimientos") + " bosque");
                    e.Comandos("item " + e.Numero("ListView: 1 items") + " 0");
                    // The centre matches the one from the first test, so positions are read
                    // independently of culture.
                    Assert.Equal(new Position(10.3835, -75.4955), e.App.Find<Map>().VisibleRegion.Center);
                    // La página no cambia la cultura del hilo de la app.
                    string nombre = null;
                    // The app thread was created after DefaultThreadCurrentCulture was set, so it
                    // must still report es-CO if the page did not change it.
                    e.App.Invoke(() => nombre = CultureInfo.CurrentCulture.Name);
                    Assert.Equal("es-CO", nombre);
                }
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = cultura;
                // CurrentCulture cannot be set to null, so the invariant culture is used when no
                // default had been set.
                CultureInfo.CurrentCulture = cultura ?? CultureInfo.InvariantCulture;
            }
        }
    }
}
