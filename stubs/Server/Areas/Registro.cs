// Stand-in for the utility's services of registro y código de verificación (issue 3): computed from the state and the request.
// Estado: "usuarios" (un elemento por correo: id_UsuarioDnn, correo, Nombre, Apellido, tipo_identificacion,
// num_identificacion, Telefono, Direccion, numPoliza, dt_FechaNacimiento, Pin...) y "favoritos" (elementos con
// la forma de Model/ResponseFavorites más CorreoElectronico, id_UsuarioDnn y SuscribePoliza). Lee "cuentas" y
// "tiposIdentificacion".
using Newtonsoft.Json.Linq;

namespace SelteVex.Server.Areas
{
    public static class Registro
    {
        private const string AppMobile = "/DesktopModules/Gateway.AppMobileExterno/API/";
        private const string Polizas = "/Gateway.Seguridad.AdministracionPolizas/API/";

        public static void Map(WebApplication app, State state)
        {
            // UserValidateWebPago: id del usuario web con ese correo, en texto; "" si no tiene.
            app.MapGet(AppMobile + "Registro/ValidarUsuarioWebPago", (string email) =>
            {
                lock (state.Bloqueo)
                {
                    var usuario = PorCorreo(state, email);
                    return ServerApp.Json(usuario == null ? string.Empty : ((int)usuario["id_UsuarioDnn"]).ToString());
                }
            });

            // GetUsuarioDnn: id del usuario con ese correo; 0 si no está registrado.
            app.MapGet("/DesktopModules/Gateway.Commons/API/InformacionUsuario/UsuarioDnn", (string email) =>
            {
                lock (state.Bloqueo)
                {
                    var usuario = PorCorreo(state, email);
                    return ServerApp.Json(usuario == null ? 0 : (int)usuario["id_UsuarioDnn"]);
                }
            });

            // Tipos de identificación con la forma de Model/TipoDocumento.
            app.MapGet(AppMobile + "IdentificationType/Get", () =>
            {
                lock (state.Bloqueo)
                {
                    return ServerApp.Json(new JArray(state.Lista("tiposIdentificacion").OfType<JObject>().Select(t => new JObject
                    {
                        ["Value"] = t["Value"],
                        ["Description"] = t["Description"],
                        ["cd_TipoIdentificacion"] = t["cd_TipoIdentificacion"]
                    })));
                }
            });

            // Registro (RegistroRequest): guarda el usuario, le da un código de 8 cifras al azar, lo
            // envía por SMS y responde ResponseRegistroUsuario {Pin, Celular}. Rechazo: 400 con el motivo.
            app.MapPost(AppMobile + "Registro/Save", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                string correo = ((string)cuerpo["Email"] ?? string.Empty).Trim();
                string celular = ((string)cuerpo["CellphoneNumber"] ?? string.Empty).Trim();
                string poliza = ((string)cuerpo["numPoliza"] ?? string.Empty).Trim();

                lock (state.Bloqueo)
                {
                    var cuenta = Cuenta(state, poliza);
                    string motivo =
                        correo.Length == 0 ? "Debe indicar el correo electrónico." :
                        celular.Length != 10 || !celular.All(char.IsAsciiDigit) ? "El número de celular debe tener 10 dígitos." :
                        cuenta == null ? "La póliza " + poliza + " no existe." :
                        (bool?)cuerpo["LegalTerms"] != true ? "Debe aceptar los términos y condiciones." :
                        null;
                    if (motivo != null)
                    {
                        return Results.Content(motivo, "text/plain; charset=utf-8", null, StatusCodes.Status400BadRequest);
                    }

                    var usuarios = state.Lista("usuarios");
                    var usuario = PorCorreo(state, correo);
                    if (usuario == null)
                    {
                        // El id 1 es la cuenta de administración del portal: los usuarios empiezan en 2.
                        int id = Math.Max(2, usuarios.OfType<JObject>().Select(u => (int)u["id_UsuarioDnn"]).DefaultIfEmpty(0).Max() + 1);
                        usuario = new JObject { ["id_UsuarioDnn"] = id };
                        usuarios.Add(usuario);
                    }

                    // ContactName trae nombre y apellidos juntos: la primera palabra es el nombre.
                    string[] partes = ((string)cuerpo["ContactName"] ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    string tipo = (string)cuerpo["IdentificationType"];
                    var tipoIdentificacion = state.Lista("tiposIdentificacion").OfType<JObject>().FirstOrDefault(t => (string)t["Value"] == tipo);
                    string pin = Random.Shared.Next(0, 100_000_000).ToString("D8");

                    usuario["correo"] = correo;
                    usuario["Nombre"] = partes.Length > 0 ? partes[0] : string.Empty;
                    usuario["Apellido"] = partes.Length > 1 ? partes[1] : string.Empty;
                    usuario["tipo_identificacion"] = (string)tipoIdentificacion?["cd_TipoIdentificacion"] ?? tipo;
                    usuario["num_identificacion"] = cuerpo["IdentificationNumber"];
                    usuario["Telefono"] = celular;
                    usuario["Direccion"] = cuenta["Direccion"];
                    usuario["numPoliza"] = poliza;
                    usuario["dt_FechaNacimiento"] = cuerpo["dt_FechaNacimiento"];
                    usuario["LegalTerms"] = cuerpo["LegalTerms"];
                    usuario["DigitalCopy"] = cuerpo["DigitalCopy"];
                    usuario["MailAgree"] = cuerpo["MailAgree"];
                    usuario["PQRPorMediosElectronicos"] = cuerpo["PQRPorMediosElectronicos"];
                    usuario["Pin"] = pin;

                    Gateway.Enviar(celular, TextoCodigo(pin));
                    return ServerApp.Json(new JObject { ["Pin"] = pin, ["Celular"] = long.Parse(celular) });
                }
            });

            // EnvioSMS: reenvía el código del usuario de ese celular; responde ResponseSMS.
            app.MapPost(AppMobile + "Registro/EnvioSMS", (long celular) =>
            {
                lock (state.Bloqueo)
                {
                    string numero = celular.ToString();
                    var usuario = state.Lista("usuarios").OfType<JObject>().LastOrDefault(u => (string)u["Telefono"] == numero);
                    string ahora = DateTime.Now.ToString("s");
                    if (usuario == null)
                    {
                        return ServerApp.Json(new JObject
                        {
                            ["Fecha_Recepcion"] = ahora,
                            ["Resultado"] = 1,
                            ["Resultado_t"] = "El número " + numero + " no tiene un registro.",
                            ["Sms_Procesados"] = 0,
                            ["sms"] = new JArray()
                        });
                    }

                    Gateway.Enviar(numero, TextoCodigo((string)usuario["Pin"]));
                    return ServerApp.Json(new JObject
                    {
                        ["Cliente"] = usuario["correo"],
                        ["Fecha_Recepcion"] = ahora,
                        ["Resultado"] = 0,
                        ["Resultado_t"] = "Enviado",
                        ["Sms_Procesados"] = 1,
                        ["sms"] = new JArray(new JObject { ["numero"] = numero, ["fecha_envio"] = ahora, ["resultado"] = "0", ["resultado_t"] = "Enviado" })
                    });
                }
            });

            // AddFavoriteNic (FavoriteRequest): asocia a la cuenta del usuario una póliza de "cuentas";
            // responde FavoriteResponse {Error, ErrorMsg}.
            app.MapPost(Polizas + "NicFavorito/Suscribir", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                string nic = ((string)cuerpo["Nic"] ?? string.Empty).Trim();

                lock (state.Bloqueo)
                {
                    var usuario = PorCorreo(state, (string)cuerpo["CorreoElectronico"]);
                    var cuenta = Cuenta(state, nic);
                    string error =
                        usuario == null ? "El usuario no está registrado." :
                        cuenta == null ? "La póliza " + nic + " no existe." :
                        Favorito(state, (string)usuario["correo"], nic) != null ? "La póliza " + nic + " ya está asociada a su cuenta." :
                        null;
                    if (error != null)
                    {
                        return ServerApp.Json(new JObject { ["Error"] = true, ["ErrorMsg"] = error });
                    }

                    // Deuda: lo que no está pagado ("1") ni es no pagable ("3").
                    decimal deuda = ((JArray)cuenta["documentos"] ?? new JArray()).OfType<JObject>()
                        .Where(d => (string)d["cd_EstadosPagoDocumento"] != "1" && (string)d["cd_EstadosPagoDocumento"] != "3")
                        .Sum(d => (decimal)d["amt_ValorMes"]);
                    state.Lista("favoritos").Add(new JObject
                    {
                        ["CorreoElectronico"] = usuario["correo"],
                        ["id_UsuarioDnn"] = usuario["id_UsuarioDnn"],
                        ["Alias"] = null,
                        ["Nic"] = nic,
                        ["Circuito"] = cuenta["Circuito"],
                        ["CiudadBarrio"] = cuenta["CiudadBarrio"],
                        ["Direccion"] = cuenta["Direccion"],
                        ["Seleccionado"] = false,
                        ["amt_ValorDeuda"] = deuda,
                        ["cd_PolizaAs400"] = cuenta["cd_PolizaAs400"],
                        ["SuscribePoliza"] = (bool?)cuerpo["SuscribePoliza"] ?? false
                    });
                    return ServerApp.Json(new JObject { ["Error"] = false, ["ErrorMsg"] = null });
                }
            });

            // EditFavoriteNic (EditAliasRequest): cambia el alias de una póliza del usuario; responde
            // EditAliasResponse {Enviado, Documento, Fecha, Descripcion}.
            app.MapPost(Polizas + "DatosEnergy/UpdateAlias", async (HttpRequest request) =>
            {
                var cuerpo = await ServerApp.LeerJson(request) as JObject ?? new JObject();
                string poliza = ((string)cuerpo["poliza"] ?? string.Empty).Trim();
                string alias = ((string)cuerpo["alias"] ?? string.Empty).Trim();

                lock (state.Bloqueo)
                {
                    var favorito = Favorito(state, (string)cuerpo["email"], poliza);
                    string error =
                        favorito == null ? "La póliza " + poliza + " no está asociada a su cuenta." :
                        alias.Length == 0 ? "El alias no puede estar vacío." :
                        null;
                    if (error == null)
                    {
                        favorito["Alias"] = alias;
                    }
                    return ServerApp.Json(new JObject
                    {
                        ["Enviado"] = error == null,
                        ["Documento"] = poliza,
                        ["Fecha"] = DateTime.Now.ToString("s"),
                        ["Descripcion"] = error ?? "Alias actualizado."
                    });
                }
            });
        }

        private static string TextoCodigo(string pin)
        {
            return "Mitevik: su código de verificación es " + pin;
        }

        private static JObject PorCorreo(State state, string correo)
        {
            correo = (correo ?? string.Empty).Trim();
            return state.Lista("usuarios").OfType<JObject>()
                .FirstOrDefault(u => string.Equals((string)u["correo"], correo, StringComparison.OrdinalIgnoreCase));
        }

        private static JObject Cuenta(State state, string nic)
        {
            return state.Lista("cuentas").OfType<JObject>().FirstOrDefault(c => (string)c["Nic"] == nic);
        }

        private static JObject Favorito(State state, string correo, string nic)
        {
            return state.Lista("favoritos").OfType<JObject>().FirstOrDefault(f =>
                string.Equals((string)f["CorreoElectronico"], (correo ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase) && (string)f["Nic"] == nic);
        }
    }
}
