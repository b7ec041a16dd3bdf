// Stand-in for the utility's services of tus datos y pólizas favoritas (issue 5): computed from the state and the request.
// Lee "cuentas" (Nic y cd_PolizaAs400, la referencia anterior) y quita elementos de "favoritos" (los guarda Registro.cs).
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Favoritos
    {
        private const string Polizas = "/Gateway.Seguridad.AdministracionPolizas/API/";

        public static void Map(WebApplication app, State state)
        {
            // VALIDAR_POLIZA_AS400 ?poliza=: true si es la referencia anterior de una cuenta.
            app.MapGet(Polizas + "Poliza/ValidarReferenciaAnterior", (string poliza) =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(PorReferenciaAnterior(state, poliza) != null);
                }
            });

            // POLIZA_AQUACIS ?poliza=: la póliza actual de esa referencia anterior; null si no es una.
            app.MapGet(Polizas + "Poliza/GetPolizaActual", (string poliza) =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(PorReferenciaAnterior(state, poliza)?["Nic"]);
                }
            });

            // ELIMINAR_FAVORITO (FavoriteRequest): quita la póliza de los favoritos del usuario;
            // responde FavoriteResponse {Error, ErrorMsg}.
            app.MapPost(Polizas + "NicFavorito/Eliminar", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                string correo = ((string)cuerpo["CorreoElectronico"] ?? string.Empty).Trim();
                string nic = ((string)cuerpo["Nic"] ?? string.Empty).Trim();

                lock (state.Bloqueo)
                {
                    var favorito = state.Lista("favoritos").OfType<JObject>().FirstOrDefault(f =>
                        string.Equals((string)f["CorreoElectronico"], correo, StringComparison.OrdinalIgnoreCase) && (string)f["Nic"] == nic);
                    if (favorito == null)
                    {
                        return ServerApp.Json(new JObject { ["Error"] = true, ["ErrorMsg"] = "La póliza " + nic + " no está asociada a su cuenta." });
                    }
                    favorito.Remove();
                    return ServerApp.Json(new JObject { ["Error"] = false, ["ErrorMsg"] = null });
                }
            });
        }

        private static JObject PorReferenciaAnterior(State state, string poliza)
        {
            poliza = (poliza ?? string.Empty).Trim();
            return poliza.Length == 0 ? null : state.Lista("cuentas").OfType<JObject>().FirstOrDefault(c => (string)c["cd_PolizaAs400"] == poliza);
        }
    }
}
