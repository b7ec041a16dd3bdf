// Stand-in for the utility's services of puntos de pago y atención (issue 8): computed from the state and the request.
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Puntos
    {
        const string Prefijo = "/DesktopModules/Gateway.Commons/API/";

        /// <summary>Cerca de una posición: a lo sumo a esta distancia.</summary>
        public const double RadioKm = 3.0;

        static readonly string[] CamposPunto = { "id_CentroAtencion", "cd_PuntoPago", "centro", "direccion", "ciudad", "depto", "latitud", "longitud", "horario", "Servicios", "FormasPago", "Visible" };

        public static void Map(WebApplication app, State state)
        {
            // PUNTOS_PAGOS_ATENCION, cuerpo CoordenadaRequest {latitude, longitude}: los puntos de
            // "puntos" a RadioKm o menos, del más cercano al más lejano (forma de CoordenadaResponse).
            app.MapPost(Prefijo + "PuntoPago/Get", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                double? latitud = (double?)cuerpo?["latitude"], longitud = (double?)cuerpo?["longitude"];
                if (latitud == null || longitud == null)
                {
                    return Results.BadRequest("Faltan latitude y longitude");
                }
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("puntos").OfType<JObject>()
                        .Select(p => new { Punto = p, Km = DistanciaKm(latitud.Value, longitud.Value, (double)p["latitud"], (double)p["longitud"]) })
                        .Where(x => x.Km <= RadioKm)
                        .OrderBy(x => x.Km)
                        .Select(x => new JObject(CamposPunto.Select(c => new JProperty(c, x.Punto[c]?.DeepClone()))))));
                }
            });

            // PUNTOS_PAGOS_ATENCION_DETAIL ?id=: el punto con ese id_CentroAtencion en la forma de
            // CoordenadaResponseFoto (lista de uno; vacía si no existe).
            app.MapGet(Prefijo + "PuntoPago/GetDetail", (int id) =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("puntos").OfType<JObject>()
                        .Where(p => (int?)p["id_CentroAtencion"] == id)
                        .Select(p => new JObject
                        {
                            ["id_CentroAtencion"] = p["id_CentroAtencion"]?.DeepClone(),
                            ["cd_PuntoPago"] = p["cd_PuntoPago"]?.DeepClone(),
                            ["centro"] = p["centro"]?.DeepClone(),
                            ["direccion"] = p["direccion"]?.DeepClone(),
                            ["ciudad"] = p["ciudad"]?.DeepClone(),
                            ["horario"] = p["horario"]?.DeepClone(),
                            ["latitude"] = ((double)p["latitud"]).ToString(System.Globalization.CultureInfo.InvariantCulture),
                            ["longitude"] = ((double)p["longitud"]).ToString(System.Globalization.CultureInfo.InvariantCulture),
                            ["puntodepago"] = p["puntodepago"]?.DeepClone(),
                            ["nm_Foto"] = p["nm_Foto"]?.DeepClone(),
                            ["Servicios"] = p["Servicios"]?.DeepClone(),
                            ["FormasPago"] = p["FormasPago"]?.DeepClone()
                        })));
                }
            });

            // La foto de un punto (UrlContainerPuntosPagoAtencion + nm_Foto, con el contenedor apuntado
            // aquí): solo los nm_Foto de "puntos"; una imagen BMP de 16x16 del color de su tipo.
            app.MapGet("/centroatencion/{nombre}", (string nombre) =>
            {
                JObject punto;
                lock (state.Bloqueo)
                {
                    punto = state.Lista("puntos").OfType<JObject>().FirstOrDefault(p => (string)p["nm_Foto"] == nombre);
                }
                if (punto == null)
                {
                    return Results.NotFound();
                }
                int.TryParse((string)punto["cd_PuntoPago"], out int codigo);
                return Results.File(Bmp(16, (byte)(40 * codigo), (byte)(255 - 30 * codigo), 160), "image/bmp");
            });
        }

        /// <summary>Distancia sobre la esfera terrestre (haversine), en km.</summary>
        public static double DistanciaKm(double lat1, double lon1, double lat2, double lon2)
        {
            const double radioTierraKm = 6371.0;
            double rad = Math.PI / 180.0;
            double dLat = (lat2 - lat1) * rad, dLon = (lon2 - lon1) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * radioTierraKm * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>BMP de 24 bits, lado x lado, de un solo color.</summary>
        static byte[] Bmp(int lado, byte r, byte g, byte b)
        {
            int fila = lado * 3, tamano = 54 + fila * lado;
            var bytes = new byte[tamano];
            bytes[0] = (byte)'B'; bytes[1] = (byte)'M';
            BitConverter.GetBytes(tamano).CopyTo(bytes, 2);
            BitConverter.GetBytes(54).CopyTo(bytes, 10);
            BitConverter.GetBytes(40).CopyTo(bytes, 14);
            BitConverter.GetBytes(lado).CopyTo(bytes, 18);
            BitConverter.GetBytes(lado).CopyTo(bytes, 22);
            BitConverter.GetBytes((short)1).CopyTo(bytes, 26);
            BitConverter.GetBytes((short)24).CopyTo(bytes, 28);
            for (int i = 54; i < tamano; i += 3)
            {
                bytes[i] = b; bytes[i + 1] = g; bytes[i + 2] = r;
            }
            return bytes;
        }
    }
}
