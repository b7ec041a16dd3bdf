/*
 * Drives the damage-report screens on the headless app against the test server: a report with a
 * photo, lookup by policy or by address, the address list without GPS, the user's own reports and
 * the technician check. Each test builds a new Escenario, and AlMenu opens the damage menu at one
 * of its three options. Paso finds an element's [N] on screen by its text and sends one command to
 * it. The tests then check the server's State lists and the uploaded blob, not only the screen.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteVex.View;
using SelteVex.ViewModel;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Reporte de daños, por póliza o dirección, mis reportes y verificación de técnico (issue 12).</summary>
    public class DanosTests
    {
        /// <summary>
        /// Read from the MainViewModel singleton on every use, so after the form is reopened it
        /// gives the view model held there at that moment.
        /// </summary>
        static FormularioReporteDanosViewModel Vm => MainViewModel.GetInstance().FormularioReporteDanos;

        /// <summary>Registra (la póliza 1234567 queda de favorita) y abre el menú de daños en la opción dada.</summary>
        static void AlMenu(Escenario e, int opcion)
        {
            Azurite.Usar();
            PuntosTests.AlMenu(e);
            PuntosTests.Tocar(e, "Label: Reporte de daños");
            Assert.IsType<ReporteDanosMenuPage>(e.App.CurrentPage);
            // Option 0 opens the report form, 1 the choice between home and sector, and 2 the
            // user's report list, as the tests below show.
            e.Comandos("item " + e.Numero("ListView: 3 items") + " " + opcion);
        }

        /// <summary>
        /// Paso looks the element up just before sending, so the number matches the current screen.
        /// </summary>
        static void Paso(Escenario e, string comando, string elemento, string valor = "")
        {
            // Trim drops the trailing space left by an empty valor, so a tap becomes, for example,
            // "tap 7" rather than "tap 7 ".
            e.Comandos((comando + " " + e.Numero(elemento) + " " + valor).Trim());
        }

        [Fact]
        public void ElReporteConFotoLlegaAlServidorYElFormularioVuelveAAbrirse()
        {
            using (var e = new Escenario())
            {
                AlMenu(e, 0);
                Assert.IsType<FormularioReporteDano>(e.App.CurrentPage);
                // This file is what the media pick will return; its text is what the uploaded blob
                // must hold further down.
                Azurite.Medios(e, ("fuga.jpg", "foto de la fuga"));
                Paso(e, "pick", "Seleccione dirección", "0");
                Assert.Contains("Picker \"Seleccione póliza\": 1234567", e.App.Screen());
                Paso(e, "pick", "Seleccione tipo de daño", "0");
                Paso(e, "pick", "Seleccione ubicación del daño", "1");
                // The tapped label opens a screen where the description entry is shown as [1], so
                // the fixed number is used; Aceptar returns to the form.
                Paso(e, "tap", "Label (tap)");
                e.Comandos("type 1 Fuga en el andén");
                Paso(e, "tap", "Aceptar");
                Paso(e, "tap", "Image (tap): camara");
                // AddMediaFile picks the file prepared above and attaches it to the report.
                Paso(e, "tap", "AddMediaFile.png");
                string pantalla = e.Comandos("tap " + e.Numero("Button: Enviar"));
                // Assert.Single below shows reportesDano held only this report, so
                // State.SiguienteId started from a count of 0 with no id_ member and gave 0 + 1 =
                // 1.
                Assert.Contains("Title: REPORTADO\nMessage: Su reporte de daño fue registrado con el número 1.", pantalla);

                var reporte = (JObject)Assert.Single(e.Estado.Lista("reportesDano"));
                // Name, phone and user come from the account registered in AlMenu; the damage type
                // is picker index 0 and the location index 1.
                Assert.Equal(new[] { "Ana", "1234567", "Calle 30 # 17-45", "Acueducto", "Sector", "3001234567", "ana@correo.example" },
                    new[] { "cd_Nombres", "cd_Poliza", "cd_Direccion", "cd_TipoDano", "cd_UbicacionDano", "cd_Telefono", "usuario" }.Select(c => (string)reporte[c]));
                // The report carries exactly one attachment, whose Location is a blob address
                // under the reporte-danos-adjuntos container.
                string blob = (string)Assert.Single(reporte["Adjunto"])["Location"];
                Assert.Contains("/reporte-danos-adjuntos/", blob);
                Assert.Equal("foto de la fuga", Azurite.Leer(blob));

                // Dismissing the confirmation leads back to the damage menu, not to the form.
                e.Comandos("ok");
                Assert.IsType<ReporteDanosMenuPage>(e.App.CurrentPage);
                // El formulario cerrado se vuelve a abrir, vacío.
                e.Comandos("item " + e.Numero("ListView: 3 items") + " 0");
                Assert.IsType<FormularioReporteDano>(e.App.CurrentPage);
                Assert.Null(Vm.DescDano);
                // No error was recorded by the host during the whole flow.
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void PorPolizaUnaDesconocidaSeAvisaYUnFavoritoLlenaElFormulario()
        {
            using (var e = new Escenario())
            {
                AlMenu(e, 1);
                Paso(e, "tap", "ic_vivienda");
                Paso(e, "tap", "ic_nic");
                Assert.IsType<ReporteDanosNICPage>(e.App.CurrentPage);
                // This number is not one of the seeded policies, so validation must be refused.
                Paso(e, "type", "Ingrese póliza", "9999999");
                Assert.Contains("Message: NIC no existe", e.Comandos("tap " + e.Numero("Validar póliza")));
                e.Comandos("ok");
                // After the warning is dismissed the user is still on the policy page and can
                // correct the number.
                Assert.IsType<ReporteDanosNICPage>(e.App.CurrentPage);

                // The favourite picker is filled from the policy AlMenu registered, and picking it
                // writes that number into the entry.
                Paso(e, "pick", "Seleccione favorito", "0");
                Assert.Contains("Entry \"Ingrese póliza\": 1234567", e.App.Screen());
                Paso(e, "tap", "Validar póliza");
                Assert.IsType<FormularioReporteDano>(e.App.CurrentPage);
                // The location follows the first choice: the home icon gives Predio here, and the
                // sector icon gives Sector in the next test.
                Assert.Equal(("1234567", "Calle 30 # 17-45", "Predio"), (Vm.Poliza, Vm.Dirrecion, Vm.UbicacionDano));
            }
        }

        [Fact]
        public void PorDireccionElPredioTocadoLlenaElFormulario()
        {
            using (var e = new Escenario())
            {
                AlMenu(e, 1);
                Paso(e, "tap", "ic_sector");
                Paso(e, "tap", "ic_puntos_pago_atencion");
                Assert.IsType<DireccionSectorReporte>(e.App.CurrentPage);
                // Junto a la posición del GPS hay dos predios; "Buscar en esta área" busca junto al punto tocado.
                Assert.Contains("ListView: 2 items", e.App.Screen());
                // The map tap takes latitude then longitude; the search then runs around that
                // point instead of the GPS position.
                e.Comandos("tap " + e.Numero("Map:") + " 10.4185 -75.5345", "tap " + e.Numero("Buscar en esta área"));
                Assert.Contains("item 0: Label: Calle 30 # 17-45", e.App.Screen());
                e.Comandos("item " + e.Numero("ListView: 1 items") + " 0");
                Assert.IsType<FormularioReporteDano>(e.App.CurrentPage);
                Assert.Equal(("1234567", "Calle 30 # 17-45", "Sector"), (Vm.Poliza, Vm.Dirrecion, Vm.UbicacionDano));
            }
        }

        [Fact]
        public void SinPosicionGpsLasDireccionesCercanasSeAbrenSinRomperLaApp()
        {
            using (var e = new Escenario())
            {
                AlMenu(e, 1);
                Paso(e, "tap", "ic_vivienda");
                // Setting this variable removes the GPS position for the tap that opens the
                // nearby-addresses page.
                System.Environment.SetEnvironmentVariable("SELTEVEX_GPS", "none");
                try
                {
                    Paso(e, "tap", "ic_puntos_pago_atencion");
                }
                finally
                {
                    // Cleared in finally so that later tests, which run one at a time in the same
                    // process, get a position again even if the tap throws.
                    System.Environment.SetEnvironmentVariable("SELTEVEX_GPS", null);
                }
                Assert.IsType<DireccionViviendaReporte>(e.App.CurrentPage);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void MisReportesFiltraPorEstadoYPagina()
        {
            using (var e = new Escenario())
            {
                // Six reports are posted straight to the server for the registered email, with
                // descriptions Daño 1 to Daño 6.
                for (int i = 1; i <= 6; i++)
                {
                    e.Post("DesktopModules/GatewayMitevik.FormularioReporteDanos/API/ReporteDanos/PostApp?email=ana@correo.example",
                        "{\"cd_Nombres\":\"Ana\",\"cd_Email\":\"ana@correo.example\",\"cd_Direccion\":\"Calle 30\",\"cd_Poliza\":\"1234567\"," +
                        "\"cd_TipoDano\":\"Acueducto\",\"cd_UbicacionDano\":\"Predio\",\"ds_DescripcionDano\":\"Daño " + i + "\"}");
                }
                // The test-only endpoint marks report 2 as resolved, so exactly one report has a
                // different state.
                e.Post("test/reporteDano/resolver?id=2&observaciones=Reparado", "");
                AlMenu(e, 2);
                Assert.IsType<MisReportesPage>(e.App.CurrentPage);
                // Six reports at five per page leave one for page 2, and that one is Daño 1, so
                // the list shows the newest first.
                Assert.Contains("ListView: 5 items", e.App.Screen());

                string pantalla = e.Comandos("tap " + e.Numero("nextpag.png"));
                Assert.Contains("Entry: 2", pantalla);
                Assert.Contains("Label: Daño 1", pantalla);

                // Otro estado vuelve a la primera página.
                pantalla = e.Comandos("pick " + e.Numero("Seleccione estado") + " 1");
                Assert.Contains("Entry: 1", pantalla);
                Assert.Contains("ListView: 1 items", pantalla);
                // The number is the report id 2 with its prefix and six digits.
                Assert.Contains("Label: AV-000002", pantalla);
                Assert.Contains("Label: Resuelto", pantalla);
            }
        }

        [Fact]
        public void ElTecnicoSeMuestraYUnCodigoDesconocidoAdvierte()
        {
            using (var e = new Escenario())
            {
                PuntosTests.AlMenu(e);
                PuntosTests.Tocar(e, "Verifica tu técnico");
                // 20481 is a technician known to the server, so his name and company are shown on
                // the same page.
                Paso(e, "type", "Código del carné", "20481");
                string pantalla = e.Comandos("tap " + e.Numero("Validar código"));
                Assert.Contains("Label: Jorge Luis", pantalla);
                Assert.Contains("Label: Redes y Acueductos del Caribe S.A.S.", pantalla);

                Paso(e, "type", "Código del carné", "99999");
                Paso(e, "tap", "Validar código");
                // An unknown code opens a separate warning page instead of showing a message.
                Assert.IsType<AdvertenciaTecnicoPage>(e.App.CurrentPage);
            }
        }
    }
}
