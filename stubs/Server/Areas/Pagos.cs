// Stand-in for the utility's services of pago PSE e historial de pagos (issue 7): computed from the state and the request.
// El banco (PSE) es un servicio de cobro: aquí es una página simple servida por este servidor; un pago
// iniciado queda PENDIENTE y solo una prueba lo aprueba (POST /test/pago/aprobar).
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Pagos
    {
        private const string Mantenimiento = "/DesktopModules/Gateway.Maestro.MantProgramado/API";
        private const string ConfirmacionPago = "/DesktopModules/Gateway.Pago.ConfirmacionPago/API";

        public static void Map(WebApplication app, State state)
        {
            // Registro de las facturas a pagar (PagoDocumento): devuelve la dirección del pago en el
            // portal, con el token en el penúltimo segmento.
            app.MapPost(ConfirmacionPago + "/Pago/DocSinLogeado", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                var numeros = (cuerpo?["NumeroDocumento"] as JArray)?.Select(n => n.ToString()).ToList();
                var usuario = cuerpo?["userInfo"] as JObject;
                if (numeros == null || numeros.Count == 0)
                {
                    return Results.BadRequest("No hay facturas para pagar");
                }
                if (string.IsNullOrWhiteSpace((string)usuario?["num_identificacion"]) || string.IsNullOrWhiteSpace((string)usuario?["Nombre"]))
                {
                    return Results.BadRequest("Faltan los datos del pagador");
                }

                lock (state.Bloqueo)
                {
                    var documentos = new JArray();
                    foreach (string numero in numeros)
                    {
                        var documento = Documento(state, numero);
                        if (documento == null)
                        {
                            return Results.NotFound("No existe la factura " + numero);
                        }
                        if ((string)documento["cd_EstadosPagoDocumento"] != "2")
                        {
                            return Results.Conflict("La factura " + numero + " no está por pagar");
                        }
                        documentos.Add(documento["cd_NumeroDocumento"]);
                    }

                    int id = state.SiguienteId("registrosPago");
                    string token = Guid.NewGuid().ToString("N");
                    state.Lista("registrosPago").Add(new JObject
                    {
                        ["id_Registro"] = id,
                        ["uid_Token"] = token,
                        ["ReferenciaPago"] = "REF-" + string.Join("-", numeros) + "-" + id,
                        ["documentos"] = documentos,
                        ["userInfo"] = usuario
                    });
                    return ServerApp.Json(Base(request) + "Pago/" + token + "/Resumen");
                }
            });

            // Información del pago registrado con ese token: pagador, valores y ReferenciaPago (Pago).
            app.MapGet("/api/CheckOut/StartCheckOut", (string token) =>
            {
                lock (state.Bloqueo)
                {
                    var registro = Registro(state, "uid_Token", token);
                    if (registro == null)
                    {
                        return Results.NotFound("Token de pago desconocido");
                    }

                    var usuario = (JObject)registro["userInfo"];
                    var documentos = registro["documentos"].Select(n => Documento(state, n.ToString())).ToList();
                    double total = documentos.Sum(d => (double)d["amt_ValorMes"]);
                    return ServerApp.Json(new JObject
                    {
                        ["InformacionPago"] = new JObject
                        {
                            ["NombreCompleto"] = usuario["Nombre"],
                            ["TipoIdentificacion"] = usuario["tipo_identificacion"],
                            ["NumeroIdentificacion"] = usuario["num_identificacion"],
                            ["Usuario"] = usuario["correo"],
                            ["Correo"] = usuario["correo"],
                            ["DireccionIP"] = "",
                            ["EstadoPago"] = 0,
                            ["Finalizado"] = false
                        },
                        ["DetallePago"] = new JObject
                        {
                            ["ValorNeto"] = total,
                            ["IVA"] = 0.0,
                            ["TotalPagar"] = total,
                            ["ValorNetoFormato"] = Pesos(total),
                            ["IVAFormato"] = Pesos(0),
                            ["TotalPagarFormato"] = Pesos(total),
                            ["ConceptoGeneral"] = Concepto(registro),
                            ["DetallesConceptoPago"] = new JArray(documentos.Select(d => new JObject
                            {
                                ["ValorTotal"] = d["amt_ValorMes"],
                                ["IVA"] = 0.0,
                                ["ValorTotalFormato"] = Pesos((double)d["amt_ValorMes"]),
                                ["IVAFormato"] = Pesos(0),
                                ["Concepto"] = "Factura " + d["cd_NumeroDocumento"] + " periodo " + d["cd_Periodo"]
                            })),
                            ["ReferenciaPago"] = registro["ReferenciaPago"]
                        }
                    });
                }
            });

            // Tipos de persona y bancos de PSE, en ese orden.
            app.MapGet("/api/PSE/ObtenerDatosIniciales", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("tiposPersona").DeepClone(), state.Lista("bancos").DeepClone()));
                }
            });

            app.MapGet("/api/PSE/ObtenerTiposDocumento", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JObject { ["items"] = state.Lista("tiposDocumentoPSE").DeepClone() });
                }
            });

            // Inicia el pago (PagoRequest): guarda la transacción PENDIENTE y devuelve la página del banco.
            app.MapPost("/api/PSE/IniciarPago", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                var datos = cuerpo?["datosAdicionales"] as JObject;
                if ((string)cuerpo?["Gateway"] != "PSE" || datos == null)
                {
                    return Results.BadRequest("Solo se atienden pagos PSE con sus datos adicionales");
                }

                lock (state.Bloqueo)
                {
                    var registro = Registro(state, "ReferenciaPago", (string)cuerpo["ReferenciaPago"]);
                    if (registro == null)
                    {
                        return Results.NotFound("Referencia de pago desconocida");
                    }
                    string codigoBanco = (string)datos["CodigoBancoSeleccionado"];
                    var banco = state.Lista("bancos").OfType<JObject>().FirstOrDefault(b => (string)b["cd_Banco"] == codigoBanco);
                    if (banco == null)
                    {
                        return Results.BadRequest("Banco no válido: " + codigoBanco);
                    }
                    if (string.IsNullOrWhiteSpace((string)datos["NoIdentificacion"]) || string.IsNullOrWhiteSpace((string)datos["Nombre"]))
                    {
                        return Results.BadRequest("Faltan los datos del pagador");
                    }
                    if (registro["documentos"].Any(n => (string)Documento(state, n.ToString())["cd_EstadosPagoDocumento"] != "2"))
                    {
                        return Results.Conflict("Alguna factura de este pago ya no está por pagar");
                    }

                    var usuario = (JObject)registro["userInfo"];
                    double total = registro["documentos"].Sum(n => (double)Documento(state, n.ToString())["amt_ValorMes"]);
                    string ticket = Digitos(10);
                    var transaccion = new JObject
                    {
                        ["id_Transaccion"] = state.SiguienteId("pagos").ToString(),
                        ["cd_Usuario"] = string.IsNullOrWhiteSpace((string)usuario["correo"]) ? usuario["num_identificacion"] : usuario["correo"],
                        ["cd_Banco"] = codigoBanco,
                        ["cd_RefPago"] = registro["ReferenciaPago"],
                        ["nm_NombreBanco"] = banco["nm_Banco"],
                        ["cd_Gateway"] = "PSE",
                        ["ds_ConceptoGeneral"] = Concepto(registro),
                        ["num_TotalPagar"] = total,
                        ["num_TotalPagarFormateado"] = Pesos(total),
                        ["cd_Trazabilidad"] = Digitos(7),
                        ["id_estadoTransaccion"] = 2,
                        ["cd_estado"] = "PENDIENTE",
                        ["nm_estado"] = "Pendiente",
                        ["dt_Creado"] = DateTime.Now.ToString("s"),
                        ["num_TotalFilas"] = 0,
                        ["cd_Id_UsuarioExterno"] = datos["NoIdentificacion"],
                        ["nm_Nombre_UsuarioExterno"] = datos["Nombre"],
                        ["uid_Token"] = registro["uid_Token"],
                        ["cd_Ticket"] = ticket
                    };
                    state.Lista("pagos").Add(transaccion);
                    Console.Out.WriteLine("PSE: pago " + registro["ReferenciaPago"] + " (ticket " + ticket + ") PENDIENTE en " + banco["nm_Banco"]
                        + "; una prueba lo aprueba con POST " + Base(request) + "test/pago/aprobar?referencia=" + registro["ReferenciaPago"]);
                    return ServerApp.Json(new JObject { ["BankUrl"] = Base(request) + "Banco/PSE?ticket=" + ticket });
                }
            });

            // La página del banco (stand-in): muestra el pago y enlaza a la confirmación del portal.
            app.MapGet("/Banco/PSE", (HttpRequest request, string ticket) =>
            {
                lock (state.Bloqueo)
                {
                    var transaccion = Transaccion(state, "cd_Ticket", ticket);
                    if (transaccion == null)
                    {
                        return Results.NotFound("Ticket desconocido");
                    }
                    string confirmacion = Base(request) + "Confirmacion-Pago#/" + transaccion["uid_Token"];
                    return Results.Content("<html><body><h1>Banco de prueba (PSE): " + Html(transaccion["nm_NombreBanco"]) + "</h1>"
                        + "<p>" + Html(transaccion["ds_ConceptoGeneral"]) + " - referencia " + Html(transaccion["cd_RefPago"]) + " - " + Html(transaccion["num_TotalPagarFormateado"]) + "</p>"
                        + "<p>Estado: " + Html(transaccion["cd_estado"]) + ". Este banco no cobra: el pago queda pendiente hasta que una prueba lo apruebe.</p>"
                        + "<p><a href=\"" + Html(confirmacion) + "\">Volver al comercio</a></p></body></html>", "text/html; charset=utf-8");
                }
            });

            app.MapGet("/Confirmacion-Pago", () => Results.Content("<html><body><p>Confirmación de pago: vuelva a la aplicación.</p></body></html>", "text/html; charset=utf-8"));

            // Estado del último pago iniciado con ese token (PagoConfirmRequest.ReferenciaPago = token).
            app.MapPost(ConfirmacionPago + "/ConfirmacionPago/ObtenerInformacionPago", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                lock (state.Bloqueo)
                {
                    var transaccion = Transaccion(state, "uid_Token", (string)cuerpo?["ReferenciaPago"]);
                    if (transaccion == null)
                    {
                        return Results.NotFound("No hay un pago iniciado con esa referencia");
                    }
                    var usuario = (JObject)Registro(state, "uid_Token", (string)transaccion["uid_Token"])["userInfo"];
                    return ServerApp.Json(new JObject
                    {
                        ["InformacionCliente"] = new JObject
                        {
                            ["Name"] = usuario["Nombre"],
                            ["Identification"] = new JObject { ["TypeCode"] = usuario["tipo_identificacion"], ["Number"] = usuario["num_identificacion"] },
                            ["Email"] = usuario["correo"]
                        },
                        ["InformacionDelPago"] = new JObject
                        {
                            ["SoliciteDate"] = transaccion["dt_Creado"],
                            ["TicketId"] = transaccion["cd_Ticket"],
                            ["TransactionState"] = transaccion["id_estadoTransaccion"],
                            ["TransactionValue"] = transaccion["num_TotalPagar"],
                            ["TrazabilityCode"] = transaccion["cd_Trazabilidad"],
                            ["IvaValue"] = 0.0
                        },
                        ["Transaccion"] = new JObject
                        {
                            ["id_Transaccion"] = int.Parse((string)transaccion["id_Transaccion"]),
                            ["cd_CodigoBancoRecaudadora"] = transaccion["cd_Banco"],
                            ["nm_NombreBanco"] = transaccion["nm_NombreBanco"],
                            ["nm_Nombre_UsuarioExterno"] = transaccion["nm_Nombre_UsuarioExterno"],
                            ["dt_Creado"] = transaccion["dt_Creado"],
                            ["cd_Gateway"] = transaccion["cd_Gateway"],
                            ["nm_estado"] = transaccion["nm_estado"],
                            ["cd_RefPago"] = transaccion["cd_RefPago"],
                            ["ds_ConceptoGeneral"] = transaccion["ds_ConceptoGeneral"],
                            ["num_ValorNeto"] = transaccion["num_TotalPagar"],
                            ["num_TotalPagar"] = transaccion["num_TotalPagar"],
                            ["num_TotalPagarFormato"] = transaccion["num_TotalPagarFormateado"],
                            ["cd_Trazabilidad"] = transaccion["cd_Trazabilidad"],
                            ["uid_Token"] = transaccion["uid_Token"],
                            ["cd_Ticket"] = transaccion["cd_Ticket"]
                        },
                        ["SoliciteDateFormato"] = DateTime.Parse((string)transaccion["dt_Creado"], CultureInfo.InvariantCulture).ToString("dd-MM-yyyy HH:mm"),
                        ["PaymentStatus"] = transaccion["cd_estado"],
                        ["PaymentStatusEnum"] = transaccion["cd_estado"]
                    });
                }
            });

            // La app avisa que el pago aprobado se hizo desde ella: las facturas del pago quedan pagadas.
            app.MapPost(Mantenimiento + "/Pagos/TransaccionAppMarcar", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject;
                lock (state.Bloqueo)
                {
                    var transaccion = Transaccion(state, "cd_Ticket", (string)cuerpo?["cd_Ticket"]);
                    if (transaccion == null)
                    {
                        return Results.NotFound("Ticket desconocido");
                    }
                    if ((string)transaccion["cd_estado"] != "APROBADA")
                    {
                        return Results.Conflict("El pago no está aprobado: " + transaccion["cd_estado"]);
                    }
                    transaccion["id_EstadoPago"] = 6;
                    foreach (var numero in Registro(state, "uid_Token", (string)transaccion["uid_Token"])["documentos"])
                    {
                        var documento = Documento(state, numero.ToString());
                        documento["cd_EstadosPagoDocumento"] = "1";
                        // Una cuenta agrupada (Facturas) paga también los documentos que agrupa.
                        foreach (var agrupado in documento["documentosAgrupados"] as JArray ?? new JArray())
                        {
                            Documento(state, agrupado.ToString())["cd_EstadosPagoDocumento"] = "1";
                        }
                    }
                    return ServerApp.Json(true);
                }
            });

            // Solo para pruebas: el banco aprueba el último pago pendiente de esa referencia (cd_RefPago,
            // token o ticket) o de esa factura (documento).
            app.MapPost("/test/pago/aprobar", (string referencia, string documento) =>
            {
                lock (state.Bloqueo)
                {
                    var transaccion = state.Lista("pagos").OfType<JObject>().LastOrDefault(t => (string)t["cd_estado"] == "PENDIENTE"
                        && (referencia != null && (referencia == (string)t["cd_RefPago"] || referencia == (string)t["uid_Token"] || referencia == (string)t["cd_Ticket"])
                            || documento != null && t["uid_Token"] != null && Registro(state, "uid_Token", (string)t["uid_Token"])["documentos"].Any(n => n.ToString() == documento)));
                    if (transaccion == null)
                    {
                        return Results.NotFound("No hay un pago pendiente con esa referencia o factura");
                    }
                    transaccion["id_estadoTransaccion"] = 1;
                    transaccion["cd_estado"] = "APROBADA";
                    transaccion["nm_estado"] = "Aprobada";
                    return ServerApp.Json(transaccion.DeepClone());
                }
            });

            // Historial (ConsultaHistorial): pagos de cd_Usuario, por banco, estado y fechas, paginado.
            app.MapPost(Mantenimiento + "/Pagos/Get", async (HttpRequest request) =>
            {
                var consulta = await ServerApp.LeerJson(request) as JObject;
                string usuario = (string)consulta?["cd_Usuario"];
                string banco = (string)consulta?["cd_Banco"];
                string estado = (string)consulta?["cd_EstadoTransaccion"];
                DateTime? inicial = Fecha((string)consulta?["dt_Inicial"]);
                DateTime? final = Fecha((string)consulta?["dt_Final"]);
                int pagina = int.TryParse((string)consulta?["pageIndex"], out int p) && p > 0 ? p : 1;
                int filas = int.TryParse((string)consulta?["pageSize"], out int f) && f > 0 ? f : 10;
                if (string.IsNullOrWhiteSpace(usuario))
                {
                    return ServerApp.Json(new JArray());
                }

                lock (state.Bloqueo)
                {
                    var lista = state.Lista("pagos").OfType<JObject>()
                        .Where(t => string.Equals((string)t["cd_Usuario"], usuario, StringComparison.OrdinalIgnoreCase))
                        .Where(t => string.IsNullOrEmpty(banco) || (string)t["cd_Banco"] == banco)
                        .Where(t => string.IsNullOrEmpty(estado) || string.Equals((string)t["cd_estado"], estado, StringComparison.OrdinalIgnoreCase)
                            || string.Equals((string)t["nm_estado"], estado, StringComparison.OrdinalIgnoreCase))
                        .Where(t => inicial == null || Fecha((string)t["dt_Creado"]) >= inicial.Value.Date)
                        .Where(t => final == null || Fecha((string)t["dt_Creado"]) < final.Value.Date.AddDays(1))
                        .OrderByDescending(t => Fecha((string)t["dt_Creado"]))
                        .ToList();
                    var respuesta = new JArray();
                    foreach (var t in lista.Skip((pagina - 1) * filas).Take(filas))
                    {
                        var fila = (JObject)t.DeepClone();
                        fila["num_TotalFilas"] = lista.Count;
                        respuesta.Add(fila);
                    }
                    return ServerApp.Json(respuesta);
                }
            });

            app.MapGet(Mantenimiento + "/Pagos/GetBancos", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JObject { ["data"] = state.Lista("bancos").DeepClone() });
                }
            });

            app.MapGet(Mantenimiento + "/Pagos/GetEstadosTransacciones", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JObject { ["data"] = state.Lista("estadosTransaccion").DeepClone() });
                }
            });
        }

        /// <summary>Esta misma dirección (el portal y el banco los sirve este servidor).</summary>
        private static string Base(HttpRequest request)
        {
            return request.Scheme + "://" + request.Host + "/";
        }

        /// <summary>La factura con ese número en cuentas[].documentos (el mismo objeto que lista Facturas).</summary>
        private static JObject Documento(State state, string numero)
        {
            return state.Lista("cuentas").SelectMany(c => c["documentos"] ?? new JArray()).OfType<JObject>()
                .FirstOrDefault(d => (string)d["cd_NumeroDocumento"] == numero);
        }

        private static JObject Registro(State state, string campo, string valor)
        {
            return state.Lista("registrosPago").OfType<JObject>().LastOrDefault(r => valor != null && (string)r[campo] == valor);
        }

        /// <summary>La última transacción con ese valor (un registro puede iniciarse más de una vez).</summary>
        private static JObject Transaccion(State state, string campo, string valor)
        {
            return state.Lista("pagos").OfType<JObject>().LastOrDefault(t => valor != null && (string)t[campo] == valor);
        }

        private static string Concepto(JObject registro)
        {
            return "Pago documento: " + string.Join(", ", registro["documentos"].Select(n => n.ToString()));
        }

        private static string Pesos(double valor)
        {
            return "$ " + valor.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = "." });
        }

        private static string Digitos(int cuantos)
        {
            return string.Concat(Enumerable.Range(0, cuantos).Select(_ => RandomNumberGenerator.GetInt32(10)));
        }

        private static DateTime? Fecha(string texto)
        {
            return DateTime.TryParse(texto, CultureInfo.InvariantCulture, DateTimeStyles.None, out var fecha) ? fecha : (DateTime?)null;
        }

        private static string Html(JToken valor)
        {
            return WebUtility.HtmlEncode(valor?.ToString() ?? string.Empty);
        }
    }
}
