/*
 * Tests for the fraud report form: location picked on the map, photos and videos from the camera
 * or gallery, and upload to blob storage. Azurite starts one local blob emulator per test process
 * on first use and hands the app its connection string through SELTEVEX_AZURE; Medios fills a
 * per-scenario folder that the app's camera and gallery read through SELTEVEX_MEDIA; Leer
 * downloads an uploaded blob by its address. Each test reaches the form through AlFormulario,
 * which sets the storage variable before the app starts, and then checks the screen, the shared
 * DenunciaFraudeViewModel and the reports stored on the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using SelteVex.View;
using SelteVex.ViewModel;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>
    /// azurite (de npm, instalado en tools/azurite) en un puerto libre de 127.0.0.1, uno para todas
    /// las pruebas que suben adjuntos; Usar() apunta SELTEVEX_AZURE a él antes de arrancar la app.
    /// </summary>
    internal static class Azurite
    {
        /// <summary>
        /// Lazy runs Arrancar only once, on first use, so every test in the process shares one
        /// emulator and one port.
        /// </summary>
        static readonly Lazy<string> conexion = new Lazy<string>(Arrancar);

        internal static void Usar()
        {
            // Reading Value may block until the emulator answers; the variable is the same for
            // every later call.
            Environment.SetEnvironmentVariable("SELTEVEX_AZURE", conexion.Value);
        }

        static string Arrancar()
        {
            string raiz = AppContext.BaseDirectory, programa = null;
            // Climbs from the test output folder toward the file system root until tools/azurite
            // is found; if the loop ends without a hit, raiz is null.
            for (; raiz != null; raiz = Path.GetDirectoryName(raiz))
            {
                programa = Path.Combine(raiz, "tools", "azurite", "node_modules", ".bin", "azurite-blob");
                if (File.Exists(programa))
                    break;
            }
            if (raiz == null)
                throw new InvalidOperationException("Falta azurite: npm install --prefix tools/azurite --no-save azurite@3.37.0");

            // Binding port 0 lets the system choose a free port; the listener is stopped at once
            // so the emulator can bind that number.
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            // A new, empty data folder per run, so blobs from earlier runs are not seen.
            string datos = Path.Combine(Path.GetTempPath(), "azurite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(datos);
            // Un vigilante termina azurite cuando termina este proceso, aunque lo terminen sin avisar.
            string comando = $"'{programa}' --blobHost 127.0.0.1 --blobPort {puerto} --location '{datos}' --skipApiVersionCheck --silent & a=$!; " +
                $"while kill -0 {Environment.ProcessId} 2>/dev/null && kill -0 $a 2>/dev/null; do sleep 1; done; kill $a";
            // The -c argument holds the script that starts the emulator in the background and
            // keeps watching this process id.
            var inicio = new ProcessStartInfo("bash") { UseShellExecute = false };
            inicio.ArgumentList.Add("-c");
            inicio.ArgumentList.Add(comando);
            var proceso = Process.Start(inicio);
            // Kill(true) stops the bash process and its children at a normal exit; the exception
            // is ignored because the process may already have ended.
            AppDomain.CurrentDomain.ProcessExit += (s, a) => { try { proceso.Kill(true); } catch (InvalidOperationException) { } };
            // Polls with a TCP connect every 100 ms. The exception filter retries only while fewer
            // than 300 attempts have failed (about 30 seconds) and bash is still running;
            // otherwise the SocketException reaches the caller.
            for (int intento = 0; ; intento++)
            {
                try
                {
                    using (var cliente = new TcpClient())
                        cliente.Connect(IPAddress.Loopback, puerto);
                    break;
                }
                catch (SocketException) when (intento < 300 && !proceso.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
            // The connection string for the emulator's account, with the blob endpoint on the
            // chosen port.
            return "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:" + puerto + "/devstoreaccount1;";
        }

        /// <summary>La galería y la cámara de la app: una carpeta nueva con esos archivos (nombre, contenido).</summary>
        internal static void Medios(Escenario e, params (string Nombre, string Contenido)[] archivos)
        {
            // The folder sits inside the scenario's data folder, so each scenario gets its own
            // gallery.
            string carpeta = Path.Combine(e.Datos, "galeria");
            Directory.CreateDirectory(carpeta);
            foreach (var archivo in archivos)
                File.WriteAllText(Path.Combine(carpeta, archivo.Nombre), archivo.Contenido);
            // A process-wide variable: it points to the most recent call, and a call with no files
            // still creates an empty folder.
            Environment.SetEnvironmentVariable("SELTEVEX_MEDIA", carpeta);
        }

        /// <summary>Los bytes del blob, leídos por su dirección pública.</summary>
        internal static string Leer(string direccion)
        {
            // The synchronous GET lets asserts compare the uploaded content as a string.
            using (var cliente = new HttpClient())
                return cliente.GetStringAsync(direccion).GetAwaiter().GetResult();
        }
    }

    /// <summary>Denuncia de fraude con ubicación, fotos y videos (issue 11).</summary>
    public class FraudeTests
    {
        /// <summary>
        /// One view model shared from MainViewModel; tests read its state after driving the screen.
        /// </summary>
        static DenunciaFraudeViewModel Vm => MainViewModel.GetInstance().DenunciaFraudes;

        static void AlFormulario(Escenario e)
        {
            // Must come before AlMenu so the app starts with SELTEVEX_AZURE already set.
            Azurite.Usar();
            PuntosTests.AlMenu(e);
            PuntosTests.Tocar(e, "Denuncia fraudes");
            Assert.IsType<DenunciaFraudePage>(e.App.CurrentPage);
        }

        /// <summary>"foto" o "video" y luego la cámara o la galería.</summary>
        static string Adjuntar(Escenario e, string tipo, bool camara)
        {
            // The first tap opens the photo or video choice; the second picks the camera or the
            // gallery. Video with the camera taps tomarVideo.png again.
            e.Comandos("tap " + e.Numero(tipo == "foto" ? "Image (tap): camara" : "tomarVideo.png"));
            // Returns the screen text after the second tap, so callers can check messages about
            // the file.
            return e.Comandos("tap " + e.Numero(camara ? (tipo == "foto" ? "camara.png" : "tomarVideo.png") : "AddMediaFile.png"));
        }

        static void Llenar(Escenario e, string correo)
        {
            // The full name is later split on the server: the first word goes to cd_Nombres and
            // the rest to cd_Apellidos.
            e.Comandos("type " + e.Numero("Digite nombre") + " Juan Pérez Díaz", "type " + e.Numero("Digite teléfono") + " 3001112233");
            if (correo != null)
                e.Comandos("type " + e.Numero("Digite correo") + " " + correo);
            // The label opens the description editor; its input is element 1 there, and Aceptar
            // returns to the form.
            e.Comandos("tap " + e.Numero("Label (tap)"), "type 1 Conexión ilegal frente a la casa 12");
            e.Comandos("tap " + e.Numero("Aceptar"));
            // The map tap at the coordinates picks a point, and "Guardar ubicación" returns to the
            // form with that location.
            e.Comandos("tap " + e.Numero("mitevikgps.png"), "tap 1 10.3925 -75.4801");
            e.Comandos("tap " + e.Numero("Guardar ubicación"));
        }

        [Fact]
        public void SinEscogerUnPuntoElMapaNoGuardaLaUbicacion()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                e.Comandos("tap " + e.Numero("mitevikgps.png"));
                Assert.IsType<MapaUbicacionPage>(e.App.CurrentPage);
                // Saving before any tap on the map shows an alert and leaves the map page open.
                Assert.Contains("Debe seleccionar una ubicación válida en el mapa.", e.Comandos("tap " + e.Numero("Guardar ubicación")));
                // "ok" closes the alert, then a point is picked on element 1, the map.
                e.Comandos("ok", "tap 1 10.3925 -75.4801");
                e.Comandos("tap " + e.Numero("Guardar ubicación"));
                Assert.IsType<DenunciaFraudePage>(e.App.CurrentPage);
                // The coordinates reach the view model unchanged and are shown in the location
                // entry as "lat, lon".
                Assert.Equal((10.3925, -75.4801), (Vm.Latitud, Vm.Longitud));
                Assert.Contains("Entry \"Seleccione del mapa\": 10.3925, -75.4801", e.App.Screen());
            }
        }

        [Fact]
        public void LosAdjuntosSeListanYUnoSeBorra()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Azurite.Medios(e, ("a.jpg", "foto a"), ("b.mp4", "video b"));
                Adjuntar(e, "foto", true);
                // One camera photo, one photo and one video from the gallery give the three rows
                // counted below.
                Adjuntar(e, "foto", false);
                Adjuntar(e, "video", false);
                string lista = e.Comandos("tap " + e.Numero("Ver adjuntos"));
                Assert.Contains("ListView: 3 items", lista);
                // The camera photo is listed under a generated name starting with foto_.
                Assert.Contains("Label: foto_", lista);
                // La papelera de la primera fila (la foto de la cámara).
                Assert.Contains("ListView: 2 items", e.Comandos("tap " + e.Numero("trash.png")));
                // Only the gallery files remain, in the order they were added.
                Assert.Equal(new[] { "a.jpg", "b.mp4" }, Vm.LstFileForManager.Select(f => f.GetFileName));
            }
        }

        [Fact]
        public void LaDenunciaSubeSusAdjuntosYLlegaAlServidor()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                // The file contents differ so that each uploaded blob can be matched to its file.
                Azurite.Medios(e, ("a.jpg", "foto a"), ("b.jpg", "foto b"), ("c.mp4", "video c"));
                Llenar(e, "juan@correo.example");
                Adjuntar(e, "foto", true);
                Adjuntar(e, "foto", false);
                Adjuntar(e, "video", false);
                // The confirmation shows the report number the server assigned, here 1 for the
                // first report.
                Assert.Contains("Message: Su denuncia fue registrada con el número 1.", e.Comandos("tap " + e.Numero("Button: Enviar")));

                var denuncia = (JObject)Assert.Single(e.Estado.Lista("denunciasFraude"));
                // The user field holds the account registered by the scenario, not the email typed
                // in the form.
                Assert.Equal(new[] { "Juan", "Pérez Díaz", "juan@correo.example", "ana@correo.example" },
                    new[] { "cd_Nombres", "cd_Apellidos", "cd_Email", "usuario" }.Select(c => (string)denuncia[c]));
                Assert.Equal(10.3925, (double)denuncia["Latitud"]);
                // Each attachment is read back from its blob address, so the check covers the real
                // upload and not only the stored metadata.
                var anexos = ((JArray)denuncia["Adjunto"]).Select(a => ((string)a["ContentType"], Azurite.Leer((string)a["Location"]))).ToList();
                // Sorted by content because upload order is not fixed; the content type follows
                // the file extension.
                Assert.Equal(new[] { ("image/jpeg", "foto a"), ("image/jpeg", "foto b"), ("video/mp4", "video c") }, anexos.OrderBy(a => a.Item2));
                // Every blob is stored in the same container.
                Assert.All(denuncia["Adjunto"], a => Assert.Contains("/denuncia-fraudes-adjuntos/", (string)a["Location"]));

                e.Comandos("ok");
                // Closing the message clears the form: the email and attachment list of the shared
                // view model are emptied.
                Assert.Null(Vm.Correo);
                Assert.Empty(Vm.LstFileForManager);
                Assert.Empty(e.App.Errors);
            }
        }

        [Fact]
        public void SinCorreoNoSeEnviaNiSeSubeNada()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Azurite.Medios(e, ("a.jpg", "foto a"));
                Llenar(e, null);
                Adjuntar(e, "foto", true);
                // Without an email the send stops at validation.
                Assert.Contains("Debe ingresar un correo electrónico válido.", e.Comandos("tap " + e.Numero("Button: Enviar")));
                e.Comandos("ok");
                // Nothing reaches the server, and the attachment stays in the list, so the user
                // does not have to add it again.
                Assert.Empty(e.Estado.Lista("denunciasFraude"));
                Assert.Single(Vm.LstFileForManager);
            }
        }

        [Fact]
        public void UnArchivoDeMasDe10MBNoSeAdjunta()
        {
            using (var e = new Escenario())
            {
                AlFormulario(e);
                Azurite.Medios(e);
                // SetLength makes a file one byte over the limit without writing its content.
                using (var grande = File.Create(Path.Combine(Environment.GetEnvironmentVariable("SELTEVEX_MEDIA"), "grande.jpg")))
                    grande.SetLength(FormularioAdjuntosViewModel.TamanoMaximo + 1);
                // The gallery check refuses the file and shows the limit in its message.
                Assert.Contains("El archivo supera el tamaño máximo de 10MB.", Adjuntar(e, "foto", false));
                Assert.Empty(Vm.LstFileForManager);
            }
        }
    }
}
