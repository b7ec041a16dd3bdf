/*
 * Tests paying an invoice through PSE and browsing the payment history. EnPagaTuFactura starts
 * from FavoritosTests.ConFavoritos, opens "Paga tu factura" and picks a row of its list: row 0
 * leads to the invoice list and row 1 to the history. IniciarPago and LlenarEIniciar fill in the
 * payment form and start the payment, and VolverAlComercio downloads the bank page the WebView
 * shows and follows its return link, so the app learns the outcome. Tests change documents, banks
 * and payments in server state under e.Estado.Bloqueo, then check the last toast in App.Log, the
 * current page and the server records.
 */
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using SelteVex.View;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Pagar una factura por PSE e historial de pagos (issue 7).</summary>
    public class PagosTests
    {
        /// <summary>
        /// Invoice number used both to find its row on screen and to find its document in server
        /// state.
        /// </summary>
        const string Factura = "900100301";

        static Escenario EnPagaTuFactura(int entrada)
        {
            var e = FavoritosTests.ConFavoritos("1234567");
            // Both commands go in one call: open the "Paga tu factura" tile, then pick the given
            // row of the list it shows.
            e.Comandos("tap " + FavoritosTests.Junto(e, "Label: Paga tu factura", "(tap)"), "item " + e.Numero("ListView") + " " + entrada);
            return e;
        }

        /// <summary>La factura en el estado del servidor (tomar state.Bloqueo para leerla o cambiarla).</summary>
        static JObject Documento(Escenario e)
        {
            // Searches the documents of every account; Single throws unless exactly one document
            // has this number.
            return e.Estado.Lista("cuentas").SelectMany(c => c["documentos"]).OfType<JObject>().Single(d => (string)d["cd_NumeroDocumento"] == Factura);
        }

        static void LlenarEIniciar(Escenario e)
        {
            // Index 0 for the document type and the bank, then a phone number, then start; the
            // commands run in the order given.
            e.Comandos("pick " + e.Numero("Cédula de ciudadanía") + " 0", "pick " + e.Numero("Bancolombia") + " 0",
                "type " + e.Numero("Ingrese Telefono") + " 3001234567", "tap " + e.Numero("Iniciar pago"));
        }

        /// <summary>Desde "Mis facturas": Pagar la factura, llenar lo que falta e iniciar el pago.</summary>
        static void IniciarPago(Escenario e)
        {
            e.Comandos("tap " + FavoritosTests.Junto(e, "Label: " + Factura, "PSE.png"));
            LlenarEIniciar(e);
            // Reaching BancoPage means the server accepted the payment registration.
            Assert.IsType<BancoPage>(e.App.CurrentPage);
        }

        /// <summary>Sigue el enlace "Volver al comercio" de la página del banco en el WebView.</summary>
        static void VolverAlComercio(Escenario e)
        {
            // If the WebView source is not a URL source, banco is null and the next assertion
            // fails.
            string banco = e.App.Find<WebView>().Source is UrlWebViewSource u ? u.Url : null;
            // The page must be the test server's PSE page carrying a ticket.
            Assert.StartsWith(e.Url + "Banco/PSE?ticket=", banco);
            using (var cliente = new HttpClient())
            {
                // A real HTTP request to the test server, run synchronously, to read the bank
                // page's HTML.
                string html = cliente.GetStringAsync(banco).GetAwaiter().GetResult();
                // Takes the first href that contains "Confirmacion-Pago#/" and sends the WebView
                // there with the go command; with no match the group is empty.
                e.Comandos("go " + e.Numero("WebView") + " " + Regex.Match(html, "href=\"([^\"]*Confirmacion-Pago#/[^\"]*)\"").Groups[1].Value);
            }
        }

        [Fact]
        public void UnPagoQuedaPendienteHastaQueLaPruebaLoApruebe()
        {
            using (var e = EnPagaTuFactura(0))
            {
                IniciarPago(e);
                VolverAlComercio(e);
                // Without approval the app reports a pending payment, goes back to the invoice
                // list, and the server marks the document with state "2".
                Assert.Equal("TOAST Su pago se encuentra en estado PENDIENTE.", e.App.Log.Last());
                Assert.IsType<ListadoFacturas>(e.App.CurrentPage);
                Assert.Equal("2", (string)Documento(e)["cd_EstadosPagoDocumento"]);

                IniciarPago(e);
                // Approves the payment on the server before the return link is followed, so the
                // second return sees an approved payment.
                e.Post("test/pago/aprobar?documento=" + Factura, "");
                VolverAlComercio(e);
                Assert.IsType<NotificacionPagoPopUp>(e.App.CurrentPage);
                e.Comandos("tap " + e.Numero("Aceptar"));
                Assert.IsType<ListadoFacturas>(e.App.CurrentPage);
                // After approval the document state is "1" and the invoice no longer shows in the
                // list.
                Assert.Equal("1", (string)Documento(e)["cd_EstadosPagoDocumento"]);
                Assert.DoesNotContain("Label: " + Factura, e.App.Screen());
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void SinTipoDeDocumentoNoSeRegistraElPago()
        {
            using (var e = EnPagaTuFactura(0))
            {
                e.Comandos("tap " + FavoritosTests.Junto(e, "Label: " + Factura, "PSE.png"));
                // Starts the payment without picking a document type.
                e.Comandos("tap " + e.Numero("Iniciar pago"));
                Assert.Equal("TOAST Es necesario seleccionar el tipo de documento.", e.App.Log.Last());
                Assert.IsType<ProcesoDePagoPage>(e.App.CurrentPage);
                // No payment record reaches the server.
                Assert.Empty(e.Estado.Lista("registrosPago"));
            }
        }

        [Fact]
        public void UnaFacturaQueYaNoEstaPorPagarAvisaSinRomperLaApp()
        {
            using (var e = EnPagaTuFactura(0))
            {
                e.Comandos("tap " + FavoritosTests.Junto(e, "Label: " + Factura, "PSE.png"));
                // Pagada por otro medio mientras el usuario llenaba el formulario: el registro falla.
                lock (e.Estado.Bloqueo)
                {
                    Documento(e)["cd_EstadosPagoDocumento"] = "1";
                }
                LlenarEIniciar(e);
                Assert.Equal("TOAST Ocurrio un error al iniciar el pago de esta factura, por favor contacte a soporte.", e.App.Log.Last());
                // The user stays on the payment form.
                Assert.IsType<ProcesoDePagoPage>(e.App.CurrentPage);
                // The failure is shown as a toast with no unhandled error.
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void UnBancoDeCodigoIlegibleAvisaYQuitaLaCarga()
        {
            using (var e = EnPagaTuFactura(0))
            {
                lock (e.Estado.Bloqueo)
                {
                    // Gives the bank a non-numeric code before the payment form loads its bank
                    // list.
                    e.Estado.Lista("bancos").OfType<JObject>().Single(b => (string)b["nm_Banco"] == "Bancolombia")["cd_Banco"] = "BCOL";
                }
                e.Comandos("tap " + FavoritosTests.Junto(e, "Label: " + Factura, "PSE.png"));
                LlenarEIniciar(e);
                Assert.Equal("TOAST Ocurrio un error al iniciar el pago de esta factura, por favor contacte a soporte.", e.App.Log.Last());
                // IsRunning false means the loading indicator was turned off after the failure.
                Assert.False(((ProcesoDePagoViewModel)e.App.CurrentPage.BindingContext).IsRunning);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void UnaFacturaDeNumeroIlegibleAvisaYQuitaLaCarga()
        {
            using (var e = FavoritosTests.ConFavoritos("1234567"))
            {
                lock (e.Estado.Bloqueo)
                {
                    // The number is changed before navigating, so the invoice list shows
                    // "FV-100301" and that label is what gets tapped.
                    Documento(e)["cd_NumeroDocumento"] = "FV-100301";
                }
                e.Comandos("tap " + FavoritosTests.Junto(e, "Label: Paga tu factura", "(tap)"), "item " + e.Numero("ListView") + " 0");
                e.Comandos("tap " + FavoritosTests.Junto(e, "Label: FV-100301", "PSE.png"));
                // The form still opens; the failure is reported while it loads its data.
                Assert.IsType<ProcesoDePagoPage>(e.App.CurrentPage);
                Assert.Equal("TOAST Ocurrio un error al cargar los datos del pago de esta factura, por favor contacte a soporte.", e.App.Log.Last());
                Assert.False(((ProcesoDePagoViewModel)e.App.CurrentPage.BindingContext).IsRunning);
            }
        }

        /// <summary>El historial de pagos de la usuaria, desde el 1 de enero (el seed tiene cuatro pagos suyos).</summary>
        static Escenario EnHistorial()
        {
            // Row 1 of the "Paga tu factura" list opens the payment history.
            var e = EnPagaTuFactura(1);
            // Los pagos del seed pasan a esta usuaria: los de correo a su correo, los de documento a su documento.
            lock (e.Estado.Bloqueo)
            {
                foreach (var pago in e.Estado.Lista("pagos").OfType<JObject>())
                {
                    // Seeded payments whose user is that document number are moved to the seeded
                    // user's document "1010"; every other payment is moved to the user's email.
                    pago["cd_Usuario"] = (string)pago["cd_Usuario"] == "1047382910" ? "1010" : "ana@example.com";
                }
            }
            Assert.IsType<HistorialPagoPage>(e.App.CurrentPage);
            // Sets the history's start date so every seeded payment falls inside the range.
            e.Comandos("date " + e.Numero("DatePicker") + " 2026-01-01");
            return e;
        }

        [Fact]
        public void ElHistorialMuestraLosPagosPorCorreoYDocumentoYFiltra()
        {
            using (var e = EnHistorial())
            {
                // All four payments are listed.
                Assert.Contains("ListView: 4 items", e.App.Screen());
                // Index 3 of the state filter leaves one payment, shown as rejected.
                e.Comandos("pick " + e.Numero("Filtrar estado") + " 3");
                Assert.Contains("ListView: 1 items", e.App.Screen());
                Assert.Contains("Label: Rechazada", e.App.Screen());

                // Index 0 clears the state filter, and then bank index 1 leaves the two Davivienda
                // payments.
                e.Comandos("pick " + e.Numero("Filtrar estado") + " 0", "pick " + e.Numero("Filtrar banco") + " 1");
                var bancos = ((HistorialPagoViewModel)e.App.CurrentPage.BindingContext).HistorialPagos.Select(p => p.nm_NombreBanco);
                Assert.Equal(new[] { "Davivienda", "Davivienda" }, bancos);
            }
        }

        [Fact]
        public void ConMasPagosPorDocumentoQuePorCorreoSeLlegaALaUltimaPagina()
        {
            using (var e = EnHistorial())
            {
                // Uno por correo y tres por documento, una fila por página en cada consulta: tres páginas.
                lock (e.Estado.Bloqueo)
                {
                    // Moves the last email payment to the document, leaving one payment by email
                    // and three by document.
                    e.Estado.Lista("pagos").OfType<JObject>().Last(p => (string)p["cd_Usuario"] == "ana@example.com")["cd_Usuario"] = "1010";
                }
                var vm = (HistorialPagoViewModel)e.App.CurrentPage.BindingContext;
                // Runs on the app thread; the refresh below reloads the list with one row per
                // query.
                e.App.Invoke(() => vm.Registros = 1);
                e.Comandos("refresh " + e.Numero("ListView"));
                Assert.True(vm.Next);
                e.Comandos("tap " + e.Numero("nextpag.png"));
                e.Comandos("tap " + e.Numero("nextpag.png"));
                // After two taps of next, the last page holds only the remaining payment found by
                // document.
                Assert.Equal(3, vm.Pagina);
                Assert.Equal(new[] { "REF-900100240" }, vm.HistorialPagos.Select(p => p.cd_RefPago));
                Assert.False(vm.Next);
            }
        }

        [Fact]
        public void SiguienteYAnteriorTraenOtraPagina()
        {
            using (var e = EnHistorial())
            {
                // Una fila por página en cada consulta (correo y documento): dos páginas.
                var vm = (HistorialPagoViewModel)e.App.CurrentPage.BindingContext;
                // With one row per query, each page shows at most one payment by email and one by
                // document.
                e.App.Invoke(() => vm.Registros = 1);
                e.Comandos("refresh " + e.Numero("ListView"));
                Assert.True(vm.Next);
                e.Comandos("tap " + e.Numero("nextpag.png"));
                // Page two shows these references, and there is no further page.
                Assert.Equal(new[] { "REF-900100260", "REF-900100240" }, vm.HistorialPagos.Select(p => p.cd_RefPago));
                Assert.False(vm.Next);
                e.Comandos("tap " + e.Numero("previous.png"));
                Assert.Equal(1, vm.Pagina);
                // Previous goes back to page 1 and brings back its first pair of references.
                Assert.Equal(new[] { "REF-900100280", "REF-900100260" }, vm.HistorialPagos.Select(p => p.cd_RefPago));
            }
        }
    }
}
