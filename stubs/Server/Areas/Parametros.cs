// Stand-in for the utility's parameter service (Gateway.Commons/Parametro): answers from the
// "parametros" list of the state; a test-only endpoint changes a parameter.
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Parametros
    {
        public static void Map(WebApplication app, State state)
        {
            // ApiHost + AppConfiguration.API_PARAMETROS + "nm_Parametro=KEY"; desconocido: null (200).
            app.MapGet("/API/Gateway.Commons/Parametro/Get", (string nm_Parametro) =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(Buscar(state, nm_Parametro)?.DeepClone());
                }
            });

            // Solo para pruebas: {cd_Parametro, ds_Valor, ind_Activo}; crea el parámetro si no existe.
            app.MapPost("/test/parametro", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                string clave = (string)cuerpo?["cd_Parametro"];
                if (string.IsNullOrEmpty(clave))
                {
                    return Results.BadRequest("Falta cd_Parametro");
                }

                lock (state.Bloqueo)
                {
                    var parametro = Buscar(state, clave);
                    string ahora = DateTime.Now.ToString("s");
                    if (parametro == null)
                    {
                        parametro = new JObject
                        {
                            ["id_Parametro"] = state.SiguienteId("parametros"),
                            ["cd_Parametro"] = clave,
                            ["ds_Parametro"] = clave,
                            ["ds_Valor"] = null,
                            ["ind_Activo"] = true,
                            ["id_Contrato"] = null,
                            ["id_Creado"] = 1,
                            ["dt_Creado"] = ahora,
                            ["id_Modificado"] = 1,
                            ["dt_Modificado"] = ahora,
                            ["num_TotalFilas"] = 1
                        };
                        state.Lista("parametros").Add(parametro);
                    }

                    if (cuerpo.ContainsKey("ds_Valor"))
                    {
                        parametro["ds_Valor"] = cuerpo["ds_Valor"];
                    }
                    if (cuerpo.ContainsKey("ind_Activo"))
                    {
                        parametro["ind_Activo"] = (bool)cuerpo["ind_Activo"];
                    }
                    parametro["dt_Modificado"] = ahora;
                    return ServerApp.Json(parametro.DeepClone());
                }
            });
        }

        private static JObject Buscar(State state, string clave)
        {
            return state.Lista("parametros").OfType<JObject>()
                .FirstOrDefault(p => (string)p["cd_Parametro"] == clave);
        }
    }
}
