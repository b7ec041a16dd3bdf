using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Microsoft.AspNetCore.Builder;
using SelteVex.Headless;
using SelteVex.Server;
using Xunit;

// Forms keeps its state in statics: one app at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelteVex.Tests
{
    /// <summary>
    /// Un escenario de prueba: el servidor de prueba en un puerto libre de 127.0.0.1, una carpeta de
    /// datos nueva y la app sobre la plataforma sin pantalla, como la arranca el README.
    /// </summary>
    public sealed class Escenario : IDisposable
    {
        public WebApplication Servidor { get; }
        public State Estado { get; }
        public string Url { get; }
        public string Datos { get; }
        public HeadlessHost App { get; private set; }

        public Escenario()
        {
            Servidor = ServerApp.Build("http://127.0.0.1:0");
            Servidor.StartAsync().GetAwaiter().GetResult();
            Url = Servidor.Urls.First().TrimEnd('/') + "/";
            Estado = (State)Servidor.Services.GetService(typeof(State));
            Datos = Path.Combine(Path.GetTempPath(), "seltevex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Datos);
        }

        /// <summary>Arranca (o vuelve a arrancar) la app sobre la misma carpeta de datos.</summary>
        public HeadlessHost Iniciar()
        {
            App?.Dispose();
            App = HeadlessHost.Start(Url, Datos, TextWriter.Null);
            return App;
        }

        /// <summary>Ejecuta comandos del renderizador de texto, uno por línea; devuelve la última pantalla.</summary>
        public string Comandos(params string[] lineas)
        {
            string pantalla = App.Screen();
            foreach (var linea in lineas)
            {
                pantalla = App.Command(linea);
            }
            return pantalla;
        }

        /// <summary>El número [N] con que la pantalla muestra el primer elemento que contiene el texto.</summary>
        public int Numero(string texto)
        {
            foreach (var linea in App.Screen().Split('\n'))
            {
                var l = linea.Trim();
                if (l.StartsWith("[") && l.Contains(texto))
                {
                    return int.Parse(l.Substring(1, l.IndexOf(']') - 1));
                }
            }
            throw new InvalidOperationException("No está en pantalla: " + texto + "\n" + App.Screen());
        }

        /// <summary>POST a un endpoint del servidor de prueba (p. ej. los que sólo usan las pruebas).</summary>
        public string Post(string ruta, string json)
        {
            using (var cliente = new HttpClient())
            {
                var respuesta = cliente.PostAsync(Url + ruta.TrimStart('/'), new StringContent(json, Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
                return respuesta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        public void Dispose()
        {
            App?.Dispose();
            Servidor.StopAsync().GetAwaiter().GetResult();
            try { Directory.Delete(Datos, true); } catch (IOException) { }
        }
    }
}
