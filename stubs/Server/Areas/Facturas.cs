// Stand-in for the utility's services of facturas, agrupación y documentos (issue 6): computed from the state and the request.
// Las facturas son cuentas[].documentos (Model/Documento). Una cuenta agrupada (CAF) se guarda como un documento más
// de la cuenta de su primer documento, con sus números en "documentosAgrupados"; sus documentos llevan
// "cd_CuentaAgrupada" y no se listan mientras lo estén. Los PDF se arman con los datos del documento. El portal
// ("Ver detalle") es una página simple servida aquí.
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Facturas
    {
        private const string Commons = "/DesktopModules/Gateway.Commons/API";

        /// <summary>Los miembros de Model/Documento que se devuelven.</summary>
        private static readonly string[] Campos = { "cd_TipoDocumento", "cd_EstadosPagoDocumento", "cd_NumeroDocumento", "cd_Periodo", "amt_ValorMes", "cd_Poliza", "dt_Vencimiento", "cd_NumeroReciboCaja", "cd_CodigoBarras", "ds_Direccion" };

        /// <summary>Ruta de consulta de cada PDF y la clase de documento que sirve.</summary>
        private static readonly Dictionary<string, string> Pdfs = new Dictionary<string, string>
        {
            ["/Pdf/Get"] = "factura",
            ["/Pdf/GetCuentaAgrupada"] = "agrupada",
            ["/Pdf/GetReciboCaja"] = "recibocaja",
            ["/Pdf/GetVolantePagoCBView"] = "comprobante"
        };

        public static void Map(WebApplication app, State state)
        {
            // ESTADO_PAGO: los estados de pago (Model/EstadoDocumento).
            app.MapGet(Commons + "/EstadoPago/Get", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(state.Lista("estadosDocumento").DeepClone());
                }
            });

            // LISTADO_DOCUMENTOS (sin mora) y LISTADO_DOCUMENTOS_MORA (con mora) ?polizas=a,b&estado=&pagina=&registros=
            app.MapGet(Commons + "/DocumentoCuenta/GetFacturas", (HttpRequest request) => Listar(state, request, false));
            app.MapGet(Commons + "/DocumentoCuenta/Get", (HttpRequest request) => Listar(state, request, true));

            // AGRUPAR_DOCUMENTOS (AgruparFacturas): responde Response<string> con el número de la cuenta agrupada.
            app.MapPost(Commons + "/DocumentoCuenta/AgruparCuenta", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                var numeros = ((string)cuerpo["documentos"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct().ToList();
                lock (state.Bloqueo)
                {
                    var polizas = PolizasDelUsuario(state, (int?)cuerpo["id_UsuarioDNN"] ?? 0);
                    var documentos = numeros.Select(n => Documento(state, n)).ToList();
                    int ausente = documentos.IndexOf(null);
                    var mora = documentos.Where(d => d != null && (string)d["cd_TipoDocumento"] == "MORA").ToList();
                    string error =
                        polizas == null ? "El usuario no está registrado." :
                        numeros.Count < 2 ? "Seleccione al menos dos documentos para agrupar." :
                        ausente >= 0 ? "No existe el documento " + numeros[ausente] + "." :
                        documentos.FirstOrDefault(d => !polizas.Contains((string)d["cd_Poliza"])) is JObject ajeno ? "El documento " + ajeno["cd_NumeroDocumento"] + " no es de sus pólizas." :
                        documentos.FirstOrDefault(d => (string)d["cd_TipoDocumento"] == "CAF" || d["cd_CuentaAgrupada"] != null) is JObject agrupado ? "El documento " + agrupado["cd_NumeroDocumento"] + " ya es o está en una cuenta agrupada." :
                        documentos.FirstOrDefault(d => (string)d["cd_EstadosPagoDocumento"] != "2") is JObject noPorPagar ? "El documento " + noPorPagar["cd_NumeroDocumento"] + " no está por pagar." :
                        mora.Count > 0 && (documentos.Count != 2 || mora.Count != 1 || documentos.Select(d => (string)d["cd_Periodo"] + "|" + d["cd_Poliza"]).Distinct().Count() != 1)
                            ? "Un documento de mora solo se agrupa con la factura de su mismo periodo y póliza." :
                        null;
                    if (error != null)
                    {
                        return Respuesta(false, error, null);
                    }

                    string numero = (900900000 + state.SiguienteId("cuentasAgrupadas")).ToString();
                    double valor = documentos.Sum(d => (double)d["amt_ValorMes"]);
                    DateTime vence = documentos.Min(d => (DateTime)d["dt_Vencimiento"]);
                    var primero = documentos[0];
                    var cuenta = state.Lista("cuentas").OfType<JObject>().First(c => (string)c["Nic"] == (string)primero["cd_Poliza"]);
                    ((JArray)cuenta["documentos"]).Insert(0, new JObject
                    {
                        ["cd_TipoDocumento"] = "CAF",
                        ["cd_EstadosPagoDocumento"] = "2",
                        ["cd_NumeroDocumento"] = numero,
                        ["cd_Periodo"] = documentos.Max(d => (string)d["cd_Periodo"]),
                        ["amt_ValorMes"] = valor,
                        ["cd_Poliza"] = primero["cd_Poliza"],
                        ["dt_Vencimiento"] = vence,
                        ["cd_NumeroReciboCaja"] = null,
                        ["cd_CodigoBarras"] = "41577099980000128020" + numero.PadLeft(12, '0') + "3900" + ((long)valor).ToString("D10") + "96" + vence.ToString("yyyyMMdd"),
                        ["ds_Direccion"] = primero["ds_Direccion"],
                        ["documentosAgrupados"] = new JArray(numeros)
                    });
                    foreach (var documento in documentos)
                    {
                        documento["cd_CuentaAgrupada"] = numero;
                    }
                    return Respuesta(true, "Se creó la cuenta agrupada " + numero + " con " + numeros.Count + " documentos.", numero);
                }
            });

            // DESAGRUPAR_DOCUMENTOS (DocumentoAgrupado, documentos = número de la cuenta agrupada).
            app.MapPost(Commons + "/DocumentoCuenta/EliminarCuentaAgrupada", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                string numero = ((string)cuerpo["documentos"] ?? string.Empty).Trim();
                lock (state.Bloqueo)
                {
                    var polizas = PolizasDelUsuario(state, (int?)cuerpo["id_UsuarioDNN"] ?? 0);
                    var cuentaAgrupada = Documento(state, numero);
                    string error =
                        polizas == null ? "El usuario no está registrado." :
                        cuentaAgrupada == null || (string)cuentaAgrupada["cd_TipoDocumento"] != "CAF" ? "No existe la cuenta agrupada " + numero + "." :
                        !polizas.Contains((string)cuentaAgrupada["cd_Poliza"]) ? "La cuenta agrupada " + numero + " no es de sus pólizas." :
                        (string)cuentaAgrupada["cd_EstadosPagoDocumento"] != "2" ? "La cuenta agrupada " + numero + " no está por pagar." :
                        null;
                    if (error != null)
                    {
                        return Respuesta(false, error, null);
                    }

                    foreach (var miembro in (cuentaAgrupada["documentosAgrupados"] as JArray ?? new JArray()).Select(n => Documento(state, n.ToString())).Where(d => d != null))
                    {
                        miembro.Remove("cd_CuentaAgrupada");
                    }
                    cuentaAgrupada.Remove();
                    return Respuesta(true, "Se eliminó la cuenta agrupada " + numero + ".", numero);
                }
            });

            // PDF_GET, PDF_GETAGRUPADA, PDF_GETRECIBOCAJA, PDF_GETVOLANTEPAGO ?documento=: la dirección del PDF.
            foreach (var pdf in Pdfs)
            {
                app.MapGet(Commons + pdf.Key, (HttpRequest request, string documento) =>
                {
                    lock (state.Bloqueo)
                    {
                        var encontrado = Documento(state, documento);
                        string error = Falla(encontrado, pdf.Value);
                        if (error != null)
                        {
                            return Results.NotFound(error);
                        }
                        return ServerApp.Json(request.Scheme + "://" + request.Host + Commons + "/Pdf/Archivo/" + pdf.Value + "/" + documento + ".pdf");
                    }
                });
            }

            // El PDF, hecho con los datos del documento.
            app.MapGet(Commons + "/Pdf/Archivo/{clase}/{archivo}", (string clase, string archivo) =>
            {
                string numero = archivo.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? archivo[..^4] : archivo;
                lock (state.Bloqueo)
                {
                    var documento = Documento(state, numero);
                    if (!Pdfs.ContainsValue(clase) || Falla(documento, clase) != null)
                    {
                        return Results.NotFound("Documento no encontrado");
                    }
                    return Results.File(Pdf(Lineas(state, documento, clase)), "application/pdf", numero + ".pdf");
                }
            });

            // Portal ("Ver detalle"): con tokenJWT (el id del usuario web), las facturas de sus pólizas.
            app.MapGet("/DesktopModules/Gateway.AppMobileExterno/LoginExterno.aspx", (string tokenJWT) =>
            {
                lock (state.Bloqueo)
                {
                    int.TryParse(tokenJWT, out int id);
                    var polizas = PolizasDelUsuario(state, id);
                    if (polizas == null)
                    {
                        return Pagina("Sesión no válida", "<p>No fue posible iniciar sesión en el portal.</p>");
                    }
                    var filas = Visibles(state, polizas, true).Select(d => "<tr><td>" + string.Join("</td><td>",
                        new[] { d["cd_Poliza"], d["cd_NumeroDocumento"], d["cd_TipoDocumento"], d["cd_Periodo"], Estado(state, d), Pesos((double)d["amt_ValorMes"]) }
                        .Select(v => WebUtility.HtmlEncode(v?.ToString() ?? string.Empty))) + "</td></tr>");
                    return Pagina("Mis facturas", "<table><tr><th>Póliza</th><th>Documento</th><th>Tipo</th><th>Periodo</th><th>Estado</th><th>Valor</th></tr>" + string.Concat(filas) + "</table>");
                }
            });

            // Portal sin token: los datos van tras "#/List/" (NIC//Nombre//correo/celular//), que el navegador no envía;
            // la página los lee y consulta las facturas de esa póliza.
            app.MapGet("/AppMobileExterno", () => Pagina("Mis facturas",
                "<table id=\"t\"></table><script>var nic=decodeURIComponent((location.hash.split('/')[2]||''));" +
                "fetch('" + Commons + "/DocumentoCuenta/Get?estado=0&pagina=1&registros=100&polizas='+nic).then(r=>r.json()).then(ds=>{" +
                "document.getElementById('t').innerHTML='<tr><th>Póliza</th><th>Documento</th><th>Tipo</th><th>Periodo</th><th>Valor</th></tr>'+" +
                "ds.map(d=>'<tr><td>'+[d.cd_Poliza,d.cd_NumeroDocumento,d.cd_TipoDocumento,d.cd_Periodo,d.amt_ValorMes].join('</td><td>')+'</td></tr>').join('');});</script>"));
        }

        private static IResult Listar(State state, HttpRequest request, bool conMora)
        {
            var polizas = request.Query["polizas"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet();
            string estado = int.TryParse(request.Query["estado"], out int e) ? e.ToString() : "0";
            int pagina = int.TryParse(request.Query["pagina"], out int p) && p > 0 ? p : 1;
            int registros = int.TryParse(request.Query["registros"], out int r) && r > 0 ? r : 10;
            lock (state.Bloqueo)
            {
                var lista = Visibles(state, polizas, conMora)
                    .Where(d => estado == "0" || (string)d["cd_EstadosPagoDocumento"] == estado)
                    .ToList();
                var respuesta = new JArray();
                foreach (var documento in lista.Skip((pagina - 1) * registros).Take(registros))
                {
                    var fila = new JObject(Campos.Select(c => new JProperty(c, documento[c])));
                    fila["num_TotalFilas"] = lista.Count;
                    respuesta.Add(fila);
                }
                return ServerApp.Json(respuesta);
            }
        }

        /// <summary>Documentos de esas pólizas que no están dentro de una cuenta agrupada, del vencimiento más reciente al más antiguo.</summary>
        private static IEnumerable<JObject> Visibles(State state, ICollection<string> polizas, bool conMora)
        {
            return state.Lista("cuentas").OfType<JObject>().Where(c => polizas.Contains((string)c["Nic"]))
                .SelectMany(c => c["documentos"] ?? new JArray()).OfType<JObject>()
                .Where(d => d["cd_CuentaAgrupada"] == null && (conMora || (string)d["cd_TipoDocumento"] != "MORA"))
                .OrderByDescending(d => (DateTime)d["dt_Vencimiento"])
                .ThenByDescending(d => (string)d["cd_NumeroDocumento"]);
        }

        /// <summary>Por qué ese documento no tiene el PDF de esa clase (null si lo tiene).</summary>
        private static string Falla(JObject documento, string clase)
        {
            string tipo = (string)documento?["cd_TipoDocumento"];
            return documento == null ? "Documento no encontrado" :
                tipo == "MORA" ? "Un documento de mora no tiene PDF" :
                clase == "agrupada" && tipo != "CAF" ? "El documento no es una cuenta agrupada" :
                clase == "recibocaja" && documento["cd_NumeroReciboCaja"]?.Type != JTokenType.String ? "El documento no tiene recibo de caja" :
                clase == "comprobante" && (string)documento["cd_EstadosPagoDocumento"] != "1" ? "El documento no está pagado" :
                null;
        }

        private static List<string> Lineas(State state, JObject documento, string clase)
        {
            var cuenta = state.Lista("cuentas").OfType<JObject>().FirstOrDefault(c => (string)c["Nic"] == (string)documento["cd_Poliza"]);
            var lineas = new List<string>
            {
                clase == "agrupada" ? "Cuenta agrupada" : clase == "recibocaja" ? "Recibo de caja" : clase == "comprobante" ? "Comprobante de pago" : "Factura de servicios",
                "Documento: " + documento["cd_NumeroDocumento"],
                "Póliza: " + documento["cd_Poliza"],
                "Titular: " + cuenta?["Nombre"],
                "Dirección: " + documento["ds_Direccion"],
                "Periodo: " + documento["cd_Periodo"],
                "Vence: " + ((DateTime)documento["dt_Vencimiento"]).ToString("dd-MM-yyyy"),
                "Valor: " + Pesos((double)documento["amt_ValorMes"]),
                "Estado: " + Estado(state, documento),
                "Código de barras: " + documento["cd_CodigoBarras"]
            };
            if (documento["cd_NumeroReciboCaja"]?.Type == JTokenType.String)
            {
                lineas.Add("Recibo de caja: " + documento["cd_NumeroReciboCaja"]);
            }
            foreach (var numero in documento["documentosAgrupados"] as JArray ?? new JArray())
            {
                var miembro = Documento(state, numero.ToString());
                lineas.Add("  " + numero + "  " + miembro?["cd_Periodo"] + "  " + Pesos((double?)miembro?["amt_ValorMes"] ?? 0));
            }
            return lineas;
        }

        /// <summary>Un PDF de una página con esas líneas de texto (Helvetica, WinAnsi).</summary>
        private static byte[] Pdf(IEnumerable<string> lineas)
        {
            var texto = new StringBuilder("BT /F1 12 Tf 50 790 Td 18 TL\n");
            foreach (string linea in lineas)
            {
                texto.Append('(').Append(linea.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            texto.Append("ET");
            byte[] flujo = Encoding.Latin1.GetBytes(texto.ToString());

            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            using var salida = new MemoryStream();
            void Escribir(string s) { var b = Encoding.Latin1.GetBytes(s); salida.Write(b, 0, b.Length); }
            var posiciones = new List<long>();
            Escribir("%PDF-1.4\n");
            for (int i = 0; i < objetos.Length; i++)
            {
                posiciones.Add(salida.Position);
                Escribir((i + 1) + " 0 obj\n" + objetos[i] + "\nendobj\n");
            }
            posiciones.Add(salida.Position);
            Escribir("5 0 obj\n<< /Length " + flujo.Length + " >>\nstream\n");
            salida.Write(flujo, 0, flujo.Length);
            Escribir("\nendstream\nendobj\n");
            long xref = salida.Position;
            Escribir("xref\n0 6\n0000000000 65535 f \n" + string.Concat(posiciones.Select(p => p.ToString("D10") + " 00000 n \n")));
            Escribir("trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return salida.ToArray();
        }

        private static IResult Respuesta(bool exito, string mensaje, string dato)
        {
            return ServerApp.Json(new JObject { ["IsSuccess"] = exito, ["Message"] = mensaje, ["Data"] = dato });
        }

        private static IResult Pagina(string titulo, string cuerpo)
        {
            return Results.Content("<html><head><meta charset=\"utf-8\"><title>" + titulo + "</title></head><body><h1>" + titulo + "</h1>" + cuerpo + "</body></html>", "text/html; charset=utf-8");
        }

        /// <summary>Las pólizas favoritas del usuario web con ese id; null si no hay tal usuario.</summary>
        private static HashSet<string> PolizasDelUsuario(State state, int idUsuarioDnn)
        {
            if (!state.Lista("usuarios").OfType<JObject>().Any(u => (int?)u["id_UsuarioDnn"] == idUsuarioDnn))
            {
                return null;
            }
            return state.Lista("favoritos").OfType<JObject>().Where(f => (int?)f["id_UsuarioDnn"] == idUsuarioDnn).Select(f => (string)f["Nic"]).ToHashSet();
        }

        private static JObject Documento(State state, string numero)
        {
            return state.Lista("cuentas").SelectMany(c => c["documentos"] ?? new JArray()).OfType<JObject>()
                .FirstOrDefault(d => (string)d["cd_NumeroDocumento"] == numero);
        }

        private static string Estado(State state, JObject documento)
        {
            string codigo = (string)documento["cd_EstadosPagoDocumento"];
            return (string)state.Lista("estadosDocumento").OfType<JObject>().FirstOrDefault(e => e["Value"]?.ToString() == codigo)?["Description"] ?? codigo;
        }

        private static string Pesos(double valor)
        {
            return "$ " + valor.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = "." });
        }
    }
}
