/*
 * Tests the PQR menu, filing a PQR with an attachment, and looking it up by its filing number.
 * AlFormulario registers through PuntosTests.AlMenu and walks to the filing form. Llenar,
 * Describir and Adjuntar then fill the required fields, the description and the attachment.
 * Adjuntar writes a real file under e.Datos and sets SELTEVEX_PICK_FILE to its path only while the
 * picker is tapped. Tests then read the server's "pqrs" list and the screen to check what was
 * sent.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteVex.View;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Menú de PQR, radicación con adjunto y consulta por número (issue 10).</summary>
    public class PqrTests
    {
        /// <summary>Registra, abre PQR > "PQR en la aplicación" > "Radicar PQR".</summary>
        static void AlFormulario(Escenario e)
        {
            // The user registered by AlMenu is the one filing the PQR.
            PuntosTests.AlMenu(e);
            e.Comandos("tap " + PuntosTests.Tocable(e, "Label: PQR"));
            // Row 2 of the three-item PQR menu opens the in-app PQR list.
            e.Comandos("item " + e.Numero("ListView: 3 items") + " 2");
            Assert.IsType<ListaPQRPage>(e.App.CurrentPage);
            e.Comandos("tap " + e.Numero("Radicar PQR"));
            Assert.IsType<FormularioPQRPage>(e.App.CurrentPage);
        }

        /// <summary>Llena todos los campos requeridos menos la descripción (un comando a la vez: las listas mueven los números).</summary>
        static void Llenar(Escenario e)
        {
            // Each step looks up the element number just before its command, since earlier steps
            // can change the numbering.
            void Paso(string comando, string elemento, string valor) => e.Comandos(comando + " " + e.Numero(elemento) + " " + valor);
            Paso("type", "correo@dominio.com", "ana@correo.example");
            Paso("pick", "Seleccione tipo identificación", "0");
            Paso("type", "Digite número de identificación", "1047382910");
            Paso("type", "Digite nombres", "Ana");
            Paso("type", "Digite apellidos", "Pérez");
            // Typing a partial country, and later a partial city, leaves a one-item suggestion
            // list whose only row is picked; the city resolves to "Cartagena", checked when the
            // PQR is sent.
            Paso("type", "Digite país", "col");
            Paso("item", "ListView: 1 items", "0");
            Paso("type", "Digite ciudad", "carta");
            Paso("item", "ListView: 1 items", "0");
            Paso("type", "Digite dirección", "Cra 5 # 10-20");
            Paso("type", "Digite teléfono", "6051234");
            Paso("type", "Digite celular", "3001234567");
            // Una referencia anterior se cambia por la póliza actual (aviso en un popup).
            Paso("type", "Digite póliza", "0010234567");
            // The older-format policy reference brings up the replacement popup, which must be
            // accepted before the pickers below can be used.
            Assert.IsType<PopUpCambioPolizaPQR>(e.App.CurrentPage);
            e.Comandos("tap " + e.Numero("Aceptar"));
            // Each picker is found by the text it shows at that moment, then set by index.
            Paso("pick", "1 - Petición", "2");
            Paso("pick", "8 - Alto consumo", "1");
        }

        static void Describir(Escenario e)
        {
            // The tappable label opens the description entry; the text is typed into element 1 of
            // the screen it shows, then accepted.
            e.Comandos("tap " + e.Numero("Label (tap)"));
            e.Comandos("type 1 Llegó un consumo muy alto.", "tap " + e.Numero("Aceptar"));
        }

        /// <summary>Elige en el selector de archivos el archivo dado (SELTEVEX_PICK_FILE).</summary>
        static void Adjuntar(Escenario e, string nombre, string contenido)
        {
            string ruta = Path.Combine(e.Datos, nombre);
            // The file is written to disk before the picker is tapped.
            File.WriteAllText(ruta, contenido);
            Environment.SetEnvironmentVariable("SELTEVEX_PICK_FILE", ruta);
            try
            {
                e.Comandos("tap " + e.Numero("Seleccionar archivo"));
            }
            finally
            {
                // Clearing the variable in finally keeps later taps from getting this file, even
                // if the tap throws.
                Environment.SetEnvironmentVariable("SELTEVEX_PICK_FILE", null);
            }
        }

        [Fact]
        public void ElMenuAbreLasDireccionesDeLosParametros()
        {
            using (var e = new Escenario())
            {
                PuntosTests.AlMenu(e);
                e.Comandos("tap " + PuntosTests.Tocable(e, "Label: PQR"));
                Assert.IsType<PQRMenuPage>(e.App.CurrentPage);
                // Menu rows 0 and 1 each open the address stored in the matching server parameter.
                foreach (var (item, parametro) in new[] { (0, "PQR_URL"), (1, "CONSULTAPQR_URL") })
                {
                    e.Comandos("item " + e.Numero("ListView: 3 items") + " " + item);
                    string url = (string)e.Estado.Lista("parametros").Single(p => (string)p["cd_Parametro"] == parametro)["ds_Valor"];
                    // The parameter value goes through new Uri so it matches the format of the
                    // logged address.
                    Assert.Equal("OPEN " + new Uri(url), e.App.Log.Last());
                }

                // Un parámetro inactivo muestra el aviso de mantenimiento en vez del enlace.
                e.Post("test/parametro", "{\"cd_Parametro\":\"CONSULTAPQR_URL\",\"ind_Activo\":false}");
                // Row 1 is tapped again after its parameter was made inactive.
                e.Comandos("item " + e.Numero("ListView: 3 items") + " 1");
                Assert.IsType<TooltipPopupPage>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void RadicaUnaPQRConAdjuntoYLaConsultaPorSuNumero()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Llenar(e);
                Describir(e);
                Adjuntar(e, "carta.pdf", "%PDF-1.4 carta");
                Assert.Contains("Label: carta.pdf", e.App.Screen());
                // The screen text returned by the Enviar tap holds the confirmation alert with the
                // filing number.
                string pantalla = e.Comandos("tap " + e.Numero("Button: Enviar"));

                // Single requires exactly one PQR on the server; its radicacionPQR part holds the
                // form fields.
                var pqr = (JObject)Assert.Single(e.Estado.Lista("pqrs"))["radicacionPQR"];
                string numero = (string)pqr["cd_NumeroRadicado"];
                Assert.Contains("radicada con el número " + numero, pantalla);
                // The policy sent is the one from the popup, not the typed reference, and the
                // description typed through Describir is included.
                Assert.Equal(new[] { "Cartagena", "1234567", "Alto consumo", "Llegó un consumo muy alto." },
                    new[] { "nm_Ciudad", "cd_Poliza", "nm_ConceptoPQR", "ds_Comentarios" }.Select(c => (string)pqr[c]));

                // Dismissing the confirmation alert returns to the PQR list, where the lookup by
                // number is made.
                e.Comandos("ok");
                Assert.IsType<ListaPQRPage>(e.App.CurrentPage);
                e.Comandos("type " + e.Numero("Digite número de radicado") + " " + numero, "tap " + e.Numero("Consultar"));
                pantalla = e.App.Screen();
                Assert.Contains("Radicado: " + numero, pantalla);
                Assert.Contains("Causal: Alto consumo", pantalla);
                // The lookup shows the attachment uploaded with the PQR.
                Assert.Contains("Adjunto: carta.pdf", pantalla);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void SinUnCampoRequeridoNoRadica()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Llenar(e);
                // Only the description is missing, so the alert names it.
                Assert.Contains("Debe ingresar la descripción de la PQR.", e.Comandos("tap " + e.Numero("Button: Enviar")));
                e.Comandos("ok");
                Assert.IsType<FormularioPQRPage>(e.App.CurrentPage);
                // Nothing was sent to the server.
                Assert.Empty(e.Estado.Lista("pqrs"));
            }
        }

        [Fact]
        public void UnArchivoDeTipoNoPermitidoSeRechazaYNoSeEnvia()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Llenar(e);
                Describir(e);
                Adjuntar(e, "carta.pdf", "%PDF-1.4 carta");
                // Un segundo archivo rechazado deja la PQR sin adjunto.
                Adjuntar(e, "notas.txt", "texto");
                // The rejection is shown as an alert, dismissed by the next command.
                Assert.Contains("La extensión del archivo no es válida.", e.App.Screen());
                e.Comandos("ok");
                e.Comandos("tap " + e.Numero("Button: Enviar"));

                var pqr = Assert.Single(e.Estado.Lista("pqrs"));
                // The PQR is still sent, with an empty attachment list.
                Assert.Empty((JArray)pqr["adjuntoPQR"]);
            }
        }
    }
}
