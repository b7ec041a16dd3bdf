// Stand-in for the utility's services of denuncia de fraude (issue 11): computed from the state and the request.
// Estado: "denunciasFraude" (la forma de Model/DenunciaFraude más id_DenunciaFraude, usuario y dt_Creado),
// numeradas al registrarlas.
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Fraude
    {
        public static void Map(WebApplication app, State state)
        {
            // DENUNCIA_FRAUDE (DenunciaFraude) a nombre del usuario del correo email: la guarda numerada
            // y responde el mensaje, en un texto JSON. Rechazo: 400 con el motivo.
            app.MapPost("/API/GatewayMitevik.FormularioDenunciaFraudes/DenunciaFraudes/PostApp", async (HttpRequest request, string email) =>
            {
                var denuncia = await ServerApp.LeerJson(request) as JObject;
                string motivo = Motivo(denuncia);
                if (motivo != null)
                {
                    return Results.Content(motivo, "text/plain; charset=utf-8", null, StatusCodes.Status400BadRequest);
                }

                lock (state.Bloqueo)
                {
                    int id = state.SiguienteId("denunciasFraude");
                    var guardada = new JObject { ["id_DenunciaFraude"] = id };
                    guardada.Merge(denuncia);
                    guardada["usuario"] = (email ?? string.Empty).Trim().ToLowerInvariant();
                    guardada["dt_Creado"] = DateTime.Now.ToString("s");
                    state.Lista("denunciasFraude").Add(guardada);
                    return ServerApp.Json("Su denuncia fue registrada con el número " + id + ". Gracias por su colaboración.");
                }
            });
        }

        /// <summary>Por qué no se puede registrar la denuncia; null si está completa.</summary>
        private static string Motivo(JObject denuncia)
        {
            if (denuncia == null)
                return "Falta la denuncia.";
            if (!Regex.IsMatch(((string)denuncia["cd_Email"] ?? string.Empty).Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return "El correo electrónico no es válido.";
            if (string.IsNullOrWhiteSpace((string)denuncia["cd_Telefono"]))
                return "Falta el teléfono de contacto.";
            if (string.IsNullOrWhiteSpace((string)denuncia["ds_Descripcion"]))
                return "Falta la descripción del fraude.";
            return Danos.MotivoAdjuntos(denuncia["Adjunto"]);
        }
    }
}
