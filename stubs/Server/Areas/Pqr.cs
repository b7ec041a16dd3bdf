// Stand-in for the utility's services of PQR (issue 10): computed from the state and the request.
// Catálogos (tipos de identificación, tipos de trámite, causales, países, ciudades) del seed; las
// PQR radicadas quedan numeradas en "pqrs" y se consultan por su número.
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Pqr
    {
        private const string Maestro = "/DesktopModules/GatewayOficinaVirtual.Maestro.PQROV/API";

        private static readonly string[] Requeridos =
        {
            "cd_Email", "id_TipoIdentificacion", "cd_Identificacion", "cd_Nombres", "cd_Apellidos", "nm_Pais",
            "nm_Ciudad", "cd_Direccion", "cd_Telefono", "cd_Celular", "id_TipoSolicitudPQR", "id_ConceptoPQR", "ds_Comentarios"
        };

        /// <summary>Extensiones que admite el adjunto (las del formulario) y su tipo de contenido.</summary>
        private static readonly Dictionary<string, string> TiposAdjunto = new Dictionary<string, string>
        {
            [".pdf"] = "application/pdf",
            [".doc"] = "application/msword",
            [".docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            [".xls"] = "application/vnd.ms-excel",
            [".xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            [".jpg"] = "image/jpeg",
            [".png"] = "image/png"
        };

        private const int TamanoMaximo = 10 * 1024 * 1024;

        public static void Map(WebApplication app, State state)
        {
            app.MapGet(Maestro + "/GetTiposIdentificacion", () => Catalogo(state, "tiposIdentificacion", null, null));
            app.MapGet(Maestro + "/GetTiposSolicitudesPQR", () => Catalogo(state, "tiposSolicitud", null, null));
            app.MapGet(Maestro + "/GetConceptosPQR", (string id_TipoSolicitudPQR) =>
                Catalogo(state, "conceptos", "id_TipoSolicitudPQR", id_TipoSolicitudPQR));
            app.MapGet("/API/Gateway.Commons/Localization/GetPais", () => Catalogo(state, "paises", null, null));
            app.MapGet("/API/Gateway.Commons/Localization/GetCiudad", (string id_Pais) =>
                Catalogo(state, "ciudades", "id_Pais", id_Pais));

            // RadicacionPQR con el adjunto {FileName, DataArray (base64)} o null -> Radicado {codigo}.
            app.MapPost("/API/GatewayMitevik.Formularios/RadicacionPQR", async (HttpRequest request) =>
            {
                var pqr = await ServerApp.LeerJson(request) as JObject;
                if (pqr == null)
                {
                    return Results.BadRequest("Falta la PQR");
                }
                var faltan = Requeridos.Where(c => string.IsNullOrWhiteSpace((string)pqr[c])).ToList();
                if (faltan.Count > 0)
                {
                    return Results.BadRequest("Faltan campos requeridos: " + string.Join(", ", faltan));
                }

                var adjuntos = new JArray();
                if (pqr["Adjunto"] is JObject adjunto)
                {
                    string nombre = (string)adjunto["FileName"] ?? "";
                    string extension = Path.GetExtension(nombre).ToLowerInvariant();
                    byte[] datos;
                    try
                    {
                        datos = Convert.FromBase64String((string)adjunto["DataArray"] ?? "");
                    }
                    catch (FormatException)
                    {
                        return Results.BadRequest("El adjunto no es válido");
                    }
                    if (!TiposAdjunto.ContainsKey(extension))
                    {
                        return Results.BadRequest("La extensión del archivo no es válida");
                    }
                    if (datos.Length == 0 || datos.Length > TamanoMaximo)
                    {
                        return Results.BadRequest("El archivo debe tener contenido y no superar 10MB");
                    }
                    adjuntos.Add(new JObject
                    {
                        ["nm_Archivo"] = nombre,
                        ["nm_ContentType"] = TiposAdjunto[extension],
                        ["nm_Extension"] = extension,
                        ["cd_RutaContenedorAzure"] = null,
                        ["ind_Gestion"] = false,
                        ["ind_RespuestaFinal"] = false
                    });
                }

                lock (state.Bloqueo)
                {
                    var tipoId = Buscar(state, "tiposIdentificacion", "id_TipoIdentificacion", (string)pqr["id_TipoIdentificacion"]);
                    var tipo = Buscar(state, "tiposSolicitud", "id_TipoSolicitudPQR", (string)pqr["id_TipoSolicitudPQR"]);
                    var concepto = Buscar(state, "conceptos", "id_ConceptoPQR", (string)pqr["id_ConceptoPQR"]);
                    if (tipoId == null || tipo == null || concepto == null
                        || (string)concepto["id_TipoSolicitudPQR"] != (string)tipo["id_TipoSolicitudPQR"])
                    {
                        return Results.BadRequest("Tipo de identificación, trámite o causal desconocido");
                    }
                    string causal = (string)concepto["nm_ConceptoPQR"];
                    if (causal == "Otro")
                    {
                        if (string.IsNullOrWhiteSpace((string)pqr["cd_ConceptoPQR"]))
                        {
                            return Results.BadRequest("Falta la causal digitada");
                        }
                        causal += ": " + (string)pqr["cd_ConceptoPQR"];
                    }

                    int id = state.SiguienteId("pqrs");
                    string numero = $"PQR-{DateTime.Now:yyyy}-{id:D5}";
                    DateTime ahora = DateTime.Now;
                    DateTime vence = DiasHabiles(ahora.Date, 15);
                    foreach (JObject a in adjuntos)
                    {
                        a.AddFirst(new JProperty("id_RadicacionPQR", id));
                        a.AddFirst(new JProperty("id_AdjuntoPQR", id));
                    }
                    state.Lista("pqrs").Add(new JObject
                    {
                        ["radicacionPQR"] = new JObject
                        {
                            ["id_RadicacionPQR"] = id,
                            ["cd_NumeroRadicado"] = numero,
                            ["cd_Email"] = pqr["cd_Email"],
                            ["ind_Autorizo"] = (bool?)pqr["ind_Autorizo"] ?? false,
                            ["id_TipoIdentificacion"] = tipoId["id_TipoIdentificacion"],
                            ["nm_TipoIdentificacion"] = tipoId["nm_TipoIdentificacion"],
                            ["cd_Identificacion"] = pqr["cd_Identificacion"],
                            ["cd_Nombres"] = pqr["cd_Nombres"],
                            ["cd_Apellidos"] = pqr["cd_Apellidos"],
                            ["nm_Pais"] = pqr["nm_Pais"],
                            ["nm_Ciudad"] = pqr["nm_Ciudad"],
                            ["nm_Barrio"] = pqr["nm_Barrio"],
                            ["cd_Direccion"] = pqr["cd_Direccion"],
                            ["cd_Telefono"] = pqr["cd_Telefono"],
                            ["cd_Celular"] = pqr["cd_Celular"],
                            ["id_EstadoPQR"] = 1,
                            ["nm_EstadoPQR"] = "Radicada",
                            ["id_TipoSolicitudPQR"] = int.Parse((string)tipo["id_TipoSolicitudPQR"]),
                            ["nm_TipoSolicitudPQR"] = tipo["nm_TipoSolicitudPQR"],
                            ["id_ConceptoPQR"] = int.Parse((string)concepto["id_ConceptoPQR"]),
                            ["nm_ConceptoPQR"] = causal,
                            ["cd_Registrado"] = pqr["cd_Registrado"],
                            ["ds_Comentarios"] = pqr["ds_Comentarios"],
                            ["cd_Comentarios"] = null,
                            ["cd_Poliza"] = pqr["cd_Poliza"],
                            ["dt_Radicado"] = ahora.ToString("s"),
                            ["dt_Vencimiento"] = vence.ToString("s"),
                            ["ind_Adjuntos"] = adjuntos.Count > 0,
                            ["nm_Archivo"] = adjuntos.Count > 0 ? adjuntos[0]["nm_Archivo"] : null
                        },
                        ["adjuntoPQR"] = adjuntos,
                        ["adjuntosGestion"] = new JArray(),
                        ["fechaEsperaRespuesta"] = vence.ToString("yyyy-MM-dd"),
                        ["dsRespuestaFinal"] = null,
                        ["indRespuestaFinal"] = false
                    });
                    return ServerApp.Json(new JObject { ["codigo"] = numero });
                }
            });

            // Consulta por número de radicado; desconocido: null (200).
            app.MapGet("/API/GatewayMitevik.RadicacionPQR_Consulta/ConsultaRadicadoPQR/getRadicadoPQR", (string cd_NumeroRadicado) =>
            {
                lock (state.Bloqueo)
                {
                    var pqr = state.Lista("pqrs").OfType<JObject>().FirstOrDefault(p =>
                        string.Equals((string)p["radicacionPQR"]?["cd_NumeroRadicado"], cd_NumeroRadicado?.Trim(), StringComparison.OrdinalIgnoreCase));
                    return ServerApp.Json(pqr?.DeepClone());
                }
            });
        }

        /// <summary>Los elementos de la lista; con campo, solo los que tienen ese valor en él.</summary>
        private static IResult Catalogo(State state, string clave, string campo, string valor)
        {
            lock (state.Bloqueo)
            {
                var elementos = state.Lista(clave).OfType<JObject>()
                    .Where(e => campo == null || (string)e[campo] == valor);
                return ServerApp.Json(new JArray(elementos.Select(e => e.DeepClone())));
            }
        }

        private static JObject Buscar(State state, string clave, string campo, string valor)
        {
            return state.Lista(clave).OfType<JObject>().FirstOrDefault(e => (string)e[campo] == valor);
        }

        /// <summary>La fecha tras sumar tantos días hábiles (sin sábados ni domingos).</summary>
        private static DateTime DiasHabiles(DateTime desde, int dias)
        {
            while (dias > 0)
            {
                desde = desde.AddDays(1);
                if (desde.DayOfWeek != DayOfWeek.Saturday && desde.DayOfWeek != DayOfWeek.Sunday)
                {
                    dias--;
                }
            }
            return desde;
        }
    }
}
