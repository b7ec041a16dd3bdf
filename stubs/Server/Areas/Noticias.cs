// Stand-in for the utility's services of menú, inbox y noticias (issue 4): computed from the state and the request.
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Noticias
    {
        const string Prefijo = "/DesktopModules/Gateway.AppMobileExterno/API/";
        static readonly string[] Campos = { "Alias", "Nic", "Circuito", "CiudadBarrio", "Direccion", "Seleccionado", "amt_ValorDeuda", "cd_PolizaAs400" };

        public static void Map(WebApplication app, State state)
        {
            // GETNOTICIAS ?celular=&tipo=: las del tipo para ese teléfono (cd_Telefono null = para
            // todos); las que ese teléfono borró vuelven con ind_Eliminado = true.
            app.MapGet(Prefijo + "Mobile/GetNoticias", (HttpRequest request) =>
            {
                string celular = request.Query["celular"].ToString();
                string tipo = request.Query["tipo"].ToString();
                lock (state.Bloqueo)
                {
                    var lista = new JArray();
                    foreach (var noticia in state.Lista("noticias").OfType<JObject>()
                        .Where(n => (string)n["cd_TipoNoticia"] == tipo && Visible(n, celular)))
                    {
                        var copia = (JObject)noticia.DeepClone();
                        if (Borrada(state, (int)noticia["id_Noticias"], celular))
                        {
                            copia["ind_Eliminado"] = true;
                        }
                        lista.Add(copia);
                    }
                    return ServerApp.Json(lista);
                }
            });

            // USUARIO_SUSCRIPCIONES ?email=&idDnn=: los favoritos que guardó el registro para ese
            // usuario (correo e id DNN), con la forma de Model/ResponseFavorites.
            app.MapGet("/Gateway.Seguridad.AdministracionPolizas/API/NicFavorito/GetSuscripciones", (HttpRequest request) =>
            {
                string correo = request.Query["email"].ToString().Trim();
                int.TryParse(request.Query["idDnn"], out int idDnn);
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("favoritos").OfType<JObject>()
                        .Where(f => string.Equals((string)f["CorreoElectronico"], correo, StringComparison.OrdinalIgnoreCase)
                            && (int?)f["id_UsuarioDnn"] == idDnn)
                        .Select(f => new JObject(Campos.Select(c => new JProperty(c, f[c]))))));
                }
            });

            // DELETE_NOTICIAS ?id=&celular=: la borra solo para ese teléfono; true si la tenía.
            app.MapPost(Prefijo + "Mobile/NoticiasDelete", (HttpRequest request) =>
            {
                string celular = request.Query["celular"].ToString();
                if (!int.TryParse(request.Query["id"], out int id) || string.IsNullOrEmpty(celular))
                {
                    return ServerApp.Json(false);
                }
                lock (state.Bloqueo)
                {
                    var noticia = state.Lista("noticias").OfType<JObject>()
                        .FirstOrDefault(n => (int)n["id_Noticias"] == id && Visible(n, celular));
                    if (noticia == null)
                    {
                        return ServerApp.Json(false);
                    }
                    if (!Borrada(state, id, celular))
                    {
                        state.Lista("noticiasBorradas").Add(new JObject { ["id_Noticias"] = id, ["cd_Telefono"] = celular });
                    }
                    return ServerApp.Json(true);
                }
            });
        }

        static bool Visible(JObject noticia, string celular)
        {
            string telefono = (string)noticia["cd_Telefono"];
            return string.IsNullOrEmpty(telefono) || telefono == celular;
        }

        static bool Borrada(State state, int id, string celular)
        {
            return state.Lista("noticiasBorradas").OfType<JObject>()
                .Any(b => (int)b["id_Noticias"] == id && (string)b["cd_Telefono"] == celular);
        }
    }
}
