// Stand-in for the water utility's web services (not reachable here): builds the ASP.NET Core app,
// on 127.0.0.1 only, with its state in memory seeded from seed.json.
//
// Cómo agregar un área: crear Areas/<Area>.cs con
//     public static class <Area> { public static void Map(WebApplication app, State state) { app.MapGet(...); } }
// (rutas tal como las arma ApiService: prefijo AppName* + constante de AppConfiguration, sin el host),
// y añadir la línea `<Area>.Map(app, state);` en Build, abajo. Las respuestas salen con
// ServerApp.Json(token) (JSON de Newtonsoft, con los nombres exactos del Model) y los cuerpos se leen
// con ServerApp.LeerJson(request). Los cambios al estado se hacen dentro de lock (state.Bloqueo).
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SelteVex.Server.Areas;

namespace SelteVex.Server
{
    public static class ServerApp
    {
        private static readonly Regex BarrasRepetidas = new Regex("/{2,}", RegexOptions.Compiled);

        /// <summary>
        /// Arma el servidor sin arrancarlo. url: http://127.0.0.1:PUERTO/ (puerto 0 = uno libre; tras
        /// StartAsync, app.Urls trae el real). seedPath: por omisión seed.json junto al ensamblado.
        /// </summary>
        public static WebApplication Build(string url, string seedPath = null)
        {
            var uri = new Uri(url);
            if (!IPAddress.TryParse(uri.Host, out var ip) || !ip.Equals(IPAddress.Loopback))
            {
                throw new ArgumentException("El servidor de prueba solo escucha en 127.0.0.1: " + url);
            }

            string carpeta = Path.GetDirectoryName(typeof(ServerApp).Assembly.Location);
            var state = new State(seedPath ?? Path.Combine(carpeta, "seed.json"));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = carpeta });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(uri.GetLeftPart(UriPartial.Authority));
            builder.Services.AddSingleton(state);

            var app = builder.Build();

            // Antes del enrutamiento: la app junta prefijos y rutas que a veces dejan "//".
            // Las rutas se comparan sin distinguir mayúsculas (así enruta ASP.NET Core).
            app.Use((context, next) =>
            {
                if (context.Request.Path.HasValue)
                {
                    context.Request.Path = new PathString(BarrasRepetidas.Replace(context.Request.Path.Value, "/"));
                }
                return next(context);
            });
            app.UseRouting();

            Parametros.Map(app, state);
            Registro.Map(app, state);
            Noticias.Map(app, state);
            Favoritos.Map(app, state);
            Facturas.Map(app, state);
            Pagos.Map(app, state);
            Puntos.Map(app, state);
            Mantenimientos.Map(app, state);
            Pqr.Map(app, state);
            Fraude.Map(app, state);
            Danos.Map(app, state);

            return app;
        }

        /// <summary>Respuesta JSON con los nombres tal cual (null da el literal null, estado 200).</summary>
        public static IResult Json(JToken token)
        {
            return Results.Content((token ?? JValue.CreateNull()).ToString(Formatting.None), "application/json; charset=utf-8");
        }

        /// <summary>Lee el cuerpo de la petición como JSON (null si viene vacío).</summary>
        public static async Task<JToken> LeerJson(HttpRequest request)
        {
            using var lector = new StreamReader(request.Body);
            string texto = await lector.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(texto) ? null : JToken.Parse(texto);
        }
    }
}
