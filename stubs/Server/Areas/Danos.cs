// Stand-in for the utility's services of reporte de daños, mis reportes y técnicos (issue 12): computed from the state and the request.
// Estado: "reportesDano" (la forma de Model/MiReporte más los demás campos de ReporteDanosModel y usuario),
// numerados al registrarlos; lee "fincas" (predios con su posición), "cuentas", "usuarios" y "tecnicos".
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Danos
    {
        private const string Mantenimiento = "/DesktopModules/Gateway.Maestro.MantProgramadosMitevik/API/Mantenimiento/";

        /// <summary>Radio de búsqueda de predios alrededor de una posición.</summary>
        public const double RadioFincasKm = 2.0;

        private static readonly string[] TiposDano = { "Acueducto", "Alcantarillado" };
        private static readonly string[] Ubicaciones = { "Predio", "Sector" };

        public static void Map(WebApplication app, State state)
        {
            // GetFincas: los predios de "fincas" a RadioFincasKm o menos, del más cercano al más lejano
            // (forma de Model/Finca).
            app.MapGet(Mantenimiento + "GetDireccion", (string latitud, string longitud) =>
            {
                if (!double.TryParse(latitud, NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                    || !double.TryParse(longitud, NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
                {
                    return Results.BadRequest("Faltan latitud y longitud");
                }
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("fincas").OfType<JObject>()
                        .Select(f => new { Finca = f, Km = Puntos.DistanciaKm(lat, lon, (double)f["latitud"], (double)f["longitud"]) })
                        .Where(x => x.Km <= RadioFincasKm)
                        .OrderBy(x => x.Km)
                        .Select(x => new JObject { ["nic"] = x.Finca["nic"], ["direccion"] = x.Finca["direccion"] })));
                }
            });

            // ValidarNIC: "NIC no existe" en texto si la póliza no está en "cuentas"; si no,
            // {Poliza: "registro|póliza"}: registro "ok" si el correo es de un usuario registrado,
            // póliza "ok" si la cuenta tiene la dirección del servicio (a donde va la cuadrilla).
            app.MapGet(Mantenimiento + "ValidarNic", (string nic, string email) =>
            {
                lock (state.Bloqueo)
                {
                    var cuenta = state.Lista("cuentas").OfType<JObject>().FirstOrDefault(c => (string)c["Nic"] == (nic ?? string.Empty).Trim());
                    if (cuenta == null)
                    {
                        return Results.Content("NIC no existe", "text/plain; charset=utf-8");
                    }
                    bool registrado = state.Lista("usuarios").OfType<JObject>()
                        .Any(u => string.Equals((string)u["correo"], (email ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
                    bool conDireccion = !string.IsNullOrWhiteSpace((string)cuenta["Direccion"]);
                    return ServerApp.Json(new JObject { ["Poliza"] = (registrado ? "ok" : "no") + "|" + (conDireccion ? "ok" : "no") });
                }
            });

            // REPORTE_DANO (ReporteDanosModel) a nombre del usuario del correo email: lo guarda numerado,
            // sin resolver, y responde ReporteDanoResponse {Mensaje}. Rechazo: 400 con el motivo.
            app.MapPost("/DesktopModules/GatewayMitevik.FormularioReporteDanos/API/ReporteDanos/PostApp", async (HttpRequest request, string email) =>
            {
                var reporte = await ServerApp.LeerJson(request) as JObject;
                lock (state.Bloqueo)
                {
                    string motivo = Motivo(state, reporte);
                    if (motivo != null)
                    {
                        return Results.Content(motivo, "text/plain; charset=utf-8", null, StatusCodes.Status400BadRequest);
                    }

                    int id = state.SiguienteId("reportesDano");
                    var guardado = (JObject)reporte.DeepClone();
                    guardado["id_ReporteDano"] = id;
                    guardado["usuario"] = (email ?? string.Empty).Trim().ToLowerInvariant();
                    guardado["dt_Creado"] = DateTime.Now.ToString("s");
                    guardado["ind_resuelto"] = false;
                    guardado["ds_Observaciones"] = null;
                    guardado["cd_NumeroAvisoCurrent"] = null;
                    state.Lista("reportesDano").Add(guardado);
                    return ServerApp.Json(new JObject { ["Mensaje"] = "Su reporte de daño fue registrado con el número " + id + ". Le informaremos cuando sea atendido." });
                }
            });

            // Mis reportes: los reportes del usuario del correo email, del más reciente al más antiguo,
            // con resuelto (true/false) o todos, en páginas de registros; cada fila con TotalRowCount.
            app.MapGet("/DesktopModules/GatewayMitevik.ListadoReporteDano/API/ReporteDano/Get", (string email, bool? resuelto, int? pagina, int? registros) =>
            {
                int numero = pagina > 0 ? pagina.Value : 1;
                int filas = registros > 0 ? registros.Value : 5;
                string usuario = (email ?? string.Empty).Trim().ToLowerInvariant();
                lock (state.Bloqueo)
                {
                    var reportes = state.Lista("reportesDano").OfType<JObject>()
                        .Where(r => usuario.Length > 0 && (string)r["usuario"] == usuario)
                        .Where(r => resuelto == null || (bool)r["ind_resuelto"] == resuelto.Value)
                        .OrderByDescending(r => (int)r["id_ReporteDano"])
                        .ToList();
                    return ServerApp.Json(new JArray(reportes.Skip((numero - 1) * filas).Take(filas).Select(r => new JObject
                    {
                        ["id_ReporteDano"] = r["id_ReporteDano"],
                        ["cd_Nombres"] = r["cd_Nombres"],
                        ["cd_Apellidos"] = r["cd_Apellidos"],
                        ["cd_Direccion"] = r["cd_Direccion"],
                        ["cd_Telefono"] = r["cd_Telefono"],
                        ["cd_Email"] = r["cd_Email"],
                        ["cd_Poliza"] = r["cd_Poliza"],
                        ["cd_TipoDano"] = r["cd_TipoDano"],
                        ["ds_DescripcionDano"] = r["ds_DescripcionDano"],
                        ["ds_Observaciones"] = r["ds_Observaciones"],
                        ["dt_Creado"] = r["dt_Creado"],
                        ["cd_NumeroAvisoCurrent"] = r["cd_NumeroAvisoCurrent"],
                        ["ind_resuelto"] = r["ind_resuelto"],
                        ["TotalRowCount"] = reportes.Count
                    })));
                }
            });

            // GET_CONTRATISTA: el técnico de "tecnicos" con ese código de carné; null si no hay.
            app.MapGet("/DesktopModules/Gateway.Maestro.MantProgramado/API/IxmeliaMantenimiento/GetContratista", (string codigoCarne) =>
            {
                lock (state.Bloqueo)
                {
                    var tecnico = state.Lista("tecnicos").OfType<JObject>().FirstOrDefault(t => (string)t["CodigoCarne"] == (codigoCarne ?? string.Empty).Trim());
                    return ServerApp.Json(tecnico?.DeepClone());
                }
            });

            // Solo para pruebas: la cuadrilla atiende el reporte id: queda resuelto, con aviso y observaciones.
            app.MapPost("/test/reporteDano/resolver", (int id, string observaciones) =>
            {
                lock (state.Bloqueo)
                {
                    var reporte = state.Lista("reportesDano").OfType<JObject>().FirstOrDefault(r => (int)r["id_ReporteDano"] == id);
                    if (reporte == null)
                    {
                        return Results.NotFound("No hay un reporte con ese número");
                    }
                    reporte["ind_resuelto"] = true;
                    reporte["cd_NumeroAvisoCurrent"] = "AV-" + id.ToString("D6");
                    reporte["ds_Observaciones"] = string.IsNullOrWhiteSpace(observaciones) ? "Daño reparado." : observaciones;
                    return ServerApp.Json(reporte.DeepClone());
                }
            });
        }

        /// <summary>Por qué no se puede registrar el reporte; null si está completo.</summary>
        private static string Motivo(State state, JObject reporte)
        {
            if (reporte == null)
                return "Falta el reporte.";
            foreach (var campo in new[] { "cd_Nombres", "cd_Email", "cd_Direccion", "cd_Poliza", "ds_DescripcionDano" })
            {
                if (string.IsNullOrWhiteSpace((string)reporte[campo]))
                    return "Falta el campo " + campo + ".";
            }
            string poliza = ((string)reporte["cd_Poliza"]).Trim();
            if (!state.Lista("cuentas").OfType<JObject>().Any(c => (string)c["Nic"] == poliza))
                return "La póliza " + poliza + " no existe.";
            if (!TiposDano.Contains((string)reporte["cd_TipoDano"]))
                return "El tipo de daño debe ser Acueducto o Alcantarillado.";
            if (!Ubicaciones.Contains((string)reporte["cd_UbicacionDano"]))
                return "La ubicación del daño debe ser Predio o Sector.";
            return MotivoAdjuntos(reporte["Adjunto"]);
        }

        /// <summary>
        /// Cada anexo (Model/Anexo) trae la dirección http(s) del archivo subido, su nombre y un tamaño
        /// de 10MB o menos; null si todos están bien (o no hay anexos).
        /// </summary>
        public static string MotivoAdjuntos(JToken adjuntos)
        {
            foreach (var anexo in (adjuntos as JArray ?? new JArray()).OfType<JObject>())
            {
                string nombre = (string)anexo["FileName"];
                if (!Uri.TryCreate((string)anexo["Location"], UriKind.Absolute, out var ubicacion) || (ubicacion.Scheme != "http" && ubicacion.Scheme != "https"))
                    return "El adjunto " + nombre + " no tiene la dirección del archivo.";
                if (string.IsNullOrWhiteSpace(nombre))
                    return "Un adjunto no tiene nombre.";
                if ((long?)anexo["ContentLength"] is not (> 0 and <= 10 * 1024 * 1024))
                    return "El adjunto " + nombre + " debe pesar entre 1 byte y 10MB.";
            }
            return null;
        }
    }
}
