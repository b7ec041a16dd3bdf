// Stand-in for the utility's services of mantenimientos programados y consejos de ahorro (issue 9): computed from the state and the request.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Mantenimientos
    {
        const string Prefijo = "/DesktopModules/Gateway.Maestro.MantProgramadosMitevik/API/";

        public static void Map(WebApplication app, State state)
        {
            // MANTENIMIENTOS, cuerpo CoordenadaRequest {latitude, longitude}: los trabajos de
            // "mantenimientos" a Puntos.RadioKm o menos, por fecha programada (forma de MantenimientoResponse).
            app.MapPost(Prefijo + "IxmeliaMantenimiento/GetMantenimientosMitevik", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                double? latitud = (double?)cuerpo?["latitude"], longitud = (double?)cuerpo?["longitude"];
                if (latitud == null || longitud == null)
                {
                    return Results.BadRequest("Faltan latitude y longitude");
                }
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("mantenimientos").OfType<JObject>()
                        .Where(m => Puntos.DistanciaKm(latitud.Value, longitud.Value,
                            double.Parse((string)m["Latitud"], CultureInfo.InvariantCulture),
                            double.Parse((string)m["Longitud"], CultureInfo.InvariantCulture)) <= Puntos.RadioKm)
                        .OrderBy(m => (string)m["dt_fechaprogramacion"], StringComparer.Ordinal)
                        .Select(m => m.DeepClone())));
                }
            });

            // CONSEJOS: los consejos de "consejos" con estado true, por código.
            app.MapGet(Prefijo + "IxmeliaMantenimiento/GetConsejosApp", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("consejos").OfType<JObject>()
                        .Where(c => (bool?)c["estado"] == true)
                        .OrderBy(c => int.TryParse((string)c["codigo"], out int n) ? n : int.MaxValue)
                        .Select(c => c.DeepClone())));
                }
            });
        }
    }
}
