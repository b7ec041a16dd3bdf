/*
 * Tests of the user's invoice list: the default and chosen state filters, paging and page size,
 * choosing policies, grouping and ungrouping documents, the PDF, the barcode slip, the portal link
 * and the notice after a payment. Each test starts from ConFavoritos, which gives a running
 * Escenario with those policies as favourites. Menu and Junto from the same class find screens and
 * the controls beside a row's text. Expected invoice numbers are computed from the seeded cuentas
 * in the server's State, so the tests follow seed.json rather than fixed lists. Checks go through
 * the screen text, the list's view model and the host's log of opened addresses.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using SelteVex.View;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xunit;
using static SelteVex.Tests.FavoritosTests;

namespace SelteVex.Tests
{
    /// <summary>Mis facturas: listado, filtros, agrupación, documentos y portal (issue 6).</summary>
    public class FacturasTests
    {
        /// <summary>Inicio -> "Paga tu factura" -> "Mis facturas"; devuelve su view model.</summary>
        static ListadoFacturasViewModel MisFacturas(Escenario e)
        {
            Menu(e, "Paga tu factura");
            // The first item of the payment menu is the invoice list, whose view model the tests
            // inspect directly.
            e.Comandos("item " + e.Numero("ListView") + " 0");
            return (ListadoFacturasViewModel)Assert.IsType<ListadoFacturas>(e.App.CurrentPage).BindingContext;
        }

        static string[] Numeros(ListadoFacturasViewModel vm)
        {
            // The invoice numbers in the order the view model currently lists them.
            return vm.Facturas.Select(f => f.NumeroFactura).ToArray();
        }

        /// <summary>Los documentos sembrados de esas pólizas (estado null: todos).</summary>
        static string[] Sembrados(Escenario e, string estado, params string[] polizas)
        {
            // Only accounts whose Nic is one of the given policies are used, and their documents
            // are flattened into one sequence before the state filter.
            return e.Estado.Lista("cuentas").Where(c => polizas.Contains((string)c["Nic"])).SelectMany(c => c["documentos"])
                .Where(d => estado == null || (string)d["cd_EstadosPagoDocumento"] == estado).Select(d => (string)d["cd_NumeroDocumento"]).ToArray();
        }

        static string Get(string url)
        {
            using (var cliente = new HttpClient())
            {
                // Latin1 maps each byte to one character, so the PDF bytes decode without loss and
                // its text markers can be searched.
                return Encoding.Latin1.GetString(cliente.GetByteArrayAsync(url).GetAwaiter().GetResult());
            }
        }

        [Fact]
        public void MisFacturasFiltraPorEstadoYPagina()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                var vm = MisFacturas(e);
                Assert.Contains("Picker \"Filtrar estado\": Por pagar", e.App.Screen());
                // The comparison sorts both sides because the list order is not the seed order.
                Assert.Equal(Sembrados(e, "2", "1234567", "2345678").OrderBy(n => n), Numeros(vm).OrderBy(n => n));

                // Picker index 0 widens the filter so the documents of both policies need more
                // than one page of five.
                e.Comandos("pick " + e.Numero("Filtrar estado") + " 0");
                var primera = Numeros(vm);
                Assert.Equal(5, primera.Length);
                e.Comandos("tap " + e.Numero("nextpag.png"));
                Assert.Equal(2, vm.Pagina);
                // The second page shares no document with the first.
                Assert.Empty(Numeros(vm).Intersect(primera));

                // A larger page size returns to page 1 and holds every seeded document of both
                // policies, so there is no next page.
                e.Comandos("pick " + e.Numero("Picker \"Registros\"") + " 2");
                Assert.Equal(1, vm.Pagina);
                Assert.Equal(Sembrados(e, null, "1234567", "2345678").OrderBy(n => n), Numeros(vm).OrderBy(n => n));
                Assert.False(vm.Next);
            }
        }

        [Fact]
        public void SeleccionarPolizaMuestraSoloLasElegidas()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                var vm = MisFacturas(e);
                e.Comandos("tap " + e.Numero("Selec. Póliza"));
                Assert.IsType<SeleccionarPolizaPage>(e.App.CurrentPage);
                // The search text 5678 leaves only the row of policy 2345678, whose switch is then
                // turned on.
                e.Comandos("type " + e.Numero("SearchBar") + " 5678");
                e.Comandos("toggle " + Junto(e, "2345678 Deuda", "Switch"));
                e.Comandos("tap " + e.Numero("Aceptar"));

                // Accepting returns to the same list view model rather than a new one.
                Assert.Same(vm, e.App.CurrentPage.BindingContext);
                // The chosen policies are kept in App.Polizas as a comma-separated list, and the
                // view model shows each in parentheses.
                Assert.Equal("2345678", SelteVex.App.Polizas);
                Assert.Equal("(2345678)", vm.PolizasStr);
                Assert.Equal(Sembrados(e, "2", "2345678").OrderBy(n => n), Numeros(vm).OrderBy(n => n));
            }
        }

        [Fact]
        public void TodasConLaBusquedaFiltradaJuntaLasPolizasVisibles()
        {
            using (var e = ConFavoritos("1234567", "3456789"))
            {
                // Una tercera póliza suscrita sin alias (su alias nunca se guardó).
                e.Post("Gateway.Seguridad.AdministracionPolizas/API/NicFavorito/Suscribir", "{\"Nic\":\"2345678\",\"CorreoElectronico\":\"ana@example.com\"}");
                e.Iniciar();
                var vm = MisFacturas(e);
                e.Comandos("tap " + e.Numero("Selec. Póliza"));
                // La búsqueda deja dos de las tres y apaga "(Todas)"; se vuelve a encender.
                e.Comandos("type " + e.Numero("SearchBar") + " 23");
                e.Comandos("toggle " + Junto(e, "(Todas)", "Switch"));
                e.Comandos("tap " + e.Numero("Aceptar"));

                // Turning on "(Todas)" under a filtered search keeps just the visible policies, in
                // list order.
                Assert.Equal("1234567,2345678", SelteVex.App.Polizas);
                Assert.Equal("(1234567),(2345678)", vm.PolizasStr);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void AgruparYDesagruparCambianElListado()
        {
            using (var e = ConFavoritos("1234567", "2345678"))
            {
                var vm = MisFacturas(e);
                // One document from each policy is selected, so grouping across policies of the
                // same user is allowed.
                e.Comandos("toggle " + Junto(e, "Label: 900200310", "Switch"));
                e.Comandos("toggle " + Junto(e, "Label: 900100301", "Switch"));
                e.Comandos("tap " + e.Numero("AgruparFactura.png"));
                Assert.Contains("Se creó la cuenta agrupada 900900001 con 2 documentos.", e.App.Screen());
                e.Comandos("ok");

                var cuenta = vm.Facturas.Single(f => f.TipoDocumento == "CAF" && f.NumeroFactura == "900900001");
                // The grouped account is of type CAF and its value is the sum of its two
                // documents, 143780 + 85430 = 229210.
                Assert.Equal(143780 + 85430, cuenta.Valor);
                // Grouped documents leave the list and only the grouped account stands for them.
                Assert.DoesNotContain("900200310", Numeros(vm));

                e.Comandos("toggle " + Junto(e, "Label: 900900001", "Switch"));
                e.Comandos("tap " + e.Numero("EliminarAgrupacion.png"));
                e.Comandos("ok");
                // Ungrouping restores exactly the seeded pending documents of both policies.
                Assert.Equal(Sembrados(e, "2", "1234567", "2345678").OrderBy(n => n), Numeros(vm).OrderBy(n => n));
            }
        }

        [Fact]
        public void UnaSolaFacturaNoSeAgrupa()
        {
            using (var e = ConFavoritos("1234567"))
            {
                var vm = MisFacturas(e);
                e.Comandos("toggle " + Junto(e, "Label: 900100301", "Switch"));
                // With a single document selected the tap on the grouping image throws
                // ArgumentException, so the command is run directly below to reach its own check.
                Assert.Throws<System.ArgumentException>(() => e.Comandos("tap " + e.Numero("AgruparFactura.png")));

                // Invoke runs the command on the app's thread, as the list expects.
                e.App.Invoke(() => vm.AgruparCommand.Execute(null));
                Assert.Contains("Seleccione al menos dos documentos para agrupar.", e.App.Screen());
                // No grouped document was created on the server for the policy.
                Assert.DoesNotContain(e.Estado.Lista("cuentas").SelectMany(c => c["documentos"]), d => (string)d["cd_TipoDocumento"] == "CAF" && (string)d["cd_Poliza"] == "1234567");
            }
        }

        [Fact]
        public void LaMoraSoloSeAgrupaConLaFacturaDeSuPeriodo()
        {
            using (var e = ConFavoritos("1234567"))
            {
                var vm = MisFacturas(e);
                // The selection is set on the view models directly, inside Invoke, and then the
                // grouping command runs.
                e.App.Invoke(() =>
                {
                    foreach (var f in vm.Facturas.Where(f => f.NumeroFactura == "900100290" || f.NumeroFactura == "900100301"))
                    {
                        f.Seleccionado = true;
                    }
                    vm.AgruparCommand.Execute(null);
                });
                Assert.Contains("Un documento de mora solo se agrupa con la factura de su mismo periodo y póliza.", e.App.Screen());
                e.Comandos("ok");
                // The refused grouping leaves the invoice in the list.
                Assert.Contains("900100301", Numeros(vm));
            }
        }

        [Fact]
        public void ElPdfYElVolanteSonLosDeLaFactura()
        {
            using (var e = ConFavoritos("2345678"))
            {
                MisFacturas(e);
                e.Comandos("tap " + Junto(e, "Label: 900200310", "VerPdf1.png"));
                // The last log entry has the form "OPEN " followed by the address; Substring(5)
                // removes that prefix before downloading.
                string abierto = e.App.Log.Last();
                Assert.StartsWith("OPEN " + e.Url, abierto);
                string pdf = Get(abierto.Substring(5));
                Assert.StartsWith("%PDF-", pdf);
                Assert.Contains("(Documento: 900200310)", pdf);
                // The value is written with a dot as the thousands separator.
                Assert.Contains("(Valor: $ 143.780)", pdf);

                e.Comandos("tap " + Junto(e, "Label: 900200305", "VerPdf1.png"));
                // Document 900200305 is a grouped account, and its PDF says so.
                Assert.Contains("(Cuenta agrupada)", Get(e.App.Log.Last().Substring(5)));

                e.Comandos("tap " + Junto(e, "Label: 900200310", "Codigo_Barra.png"));
                Assert.IsType<CodigoBarrasPage>(e.App.CurrentPage);
                Assert.Contains("Label: 41577099980000128020000900200310390000001437809620270108", e.App.Screen());
                Assert.Contains("Image: stream", e.App.Screen());
                // La imagen se carga de nuevo cada vez que la página vuelve a aparecer: cada carga es un PNG entero.
                var imagen = (StreamImageSource)((CodigoBarrasViewModel)e.App.CurrentPage.BindingContext).BarcodeImageSource;
                // Each call to Stream must give a new stream that starts with the PNG signature,
                // since the page loads the image again each time it appears.
                for (int carga = 0; carga < 2; carga++)
                {
                    using (var png = imagen.Stream(CancellationToken.None).GetAwaiter().GetResult())
                    {
                        var cabecera = new byte[4];
                        Assert.Equal(4, png.Read(cabecera, 0, 4));
                        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, cabecera);
                    }
                }
            }
        }

        [Fact]
        public void VerDetalleAbreElPortalConLasFacturasDelUsuario()
        {
            using (var e = ConFavoritos("1234567"))
            {
                MisFacturas(e);
                e.Comandos("tap " + e.Numero("Ver detalle"));
                // The portal token is the id of the single user registered on the server.
                int id = (int)e.Estado.Lista("usuarios").Single()["id_UsuarioDnn"];
                Assert.Equal("OPEN " + e.Url + "DesktopModules/Gateway.AppMobileExterno/LoginExterno.aspx?tokenJWT=" + id, e.App.Log.Last());
                string portal = Get(e.App.Log.Last().Substring(5));
                // The portal shows every seeded document of the policy, whatever its state.
                Assert.All(Sembrados(e, null, "1234567"), n => Assert.Contains(n, portal));
            }
        }

        [Fact]
        public void TrasUnPagoAprobadoAvisaUnaVez()
        {
            using (var e = ConFavoritos("1234567"))
            {
                // The flag is set before opening the list, as after an approved payment.
                SelteVex.App.PagoRealizado = true;
                Menu(e, "Paga tu factura");
                e.Comandos("item " + e.Numero("ListView") + " 0");
                Assert.IsType<NotificacionPagoPopUp>(e.App.CurrentPage);
                // Showing the notice clears the flag, so the next opening goes straight to the
                // list.
                Assert.False(SelteVex.App.PagoRealizado);
                e.Comandos("tap " + e.Numero("Aceptar"));
                // Accepting the notice continues to the invoice list.
                Assert.IsType<ListadoFacturas>(e.App.CurrentPage);
            }
        }
    }
}
