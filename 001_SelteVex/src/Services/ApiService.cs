using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SelteVex.Model;

namespace SelteVex.Services
{
    /// <summary>
    /// Llamadas a los servicios web. Cada URL se arma con AppConfiguration: host + AppName* + ruta.
    /// </summary>
    public class ApiService
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private async Task<string> GetStringAsync(string url)
        {
            var response = await client.GetAsync(url);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private async Task<string> PostStringAsync(string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private async Task<T> GetAsync<T>(string url)
        {
            return JsonConvert.DeserializeObject<T>(await GetStringAsync(url));
        }

        private async Task<T> PostAsync<T>(string url, object body)
        {
            return JsonConvert.DeserializeObject<T>(await PostStringAsync(url, body));
        }

        /// <summary>
        /// GET genérico: IsSuccess falso y el mensaje del error cuando la llamada falla.
        /// </summary>
        public async Task<Response<T>> Get<T>(string url)
        {
            try
            {
                return new Response<T> { IsSuccess = true, Data = await GetAsync<T>(url) };
            }
            catch (Exception ex)
            {
                return new Response<T> { IsSuccess = false, Message = ex.Message };
            }
        }

        #region Parámetros

        /// <summary>
        /// null cuando el servidor no tiene el parámetro.
        /// </summary>
        public async Task<ParametroResponse> GetParametrosNulleable(string nombre)
        {
            return await GetAsync<ParametroResponse>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.API_PARAMETROS + "nm_Parametro=" + Uri.EscapeDataString(nombre));
        }

        /// <summary>
        /// Nunca null: un parámetro desconocido vuelve vacío e inactivo.
        /// </summary>
        public async Task<ParametroResponse> GetParametros(string nombre)
        {
            return await GetParametrosNulleable(nombre) ?? new ParametroResponse();
        }

        #endregion

        #region Registro y código de verificación

        /// <summary>
        /// Id del usuario web (DNN) con ese correo, como texto; vacío si el correo no tiene usuario.
        /// "1" cuando la consulta falla (RegistroPage lo toma como falta de conexión).
        /// </summary>
        public async Task<string> UserValidateWebPago(string email)
        {
            try
            {
                return await GetAsync<string>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.VALIDAR_USUARIO_WEBPAGO + "?email=" + Uri.EscapeDataString(email ?? string.Empty));
            }
            catch (Exception)
            {
                return "1";
            }
        }

        /// <summary>
        /// Id DNN del usuario registrado con ese correo; 0 si no hay ninguno.
        /// </summary>
        public async Task<int> GetUsuarioDnn(string email)
        {
            return await GetAsync<int>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualCommons + AppConfiguration.IDUSUARIO_DNN + "?email=" + Uri.EscapeDataString(email ?? string.Empty));
        }

        /// <summary>
        /// Tipos de identificación del formulario de registro.
        /// </summary>
        public async Task<List<TipoDocumento>> GetTiposIdentificacion()
        {
            return await GetAsync<List<TipoDocumento>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.TIPOS_IDENTIFICACION);
        }

        /// <summary>
        /// Registra al usuario; el servicio envía el código de verificación por SMS al celular y lo
        /// devuelve en Pin. Si el servicio rechaza el registro, la excepción trae su mensaje.
        /// </summary>
        public async Task<ResponseRegistroUsuario> RegistrarUsuario(string idUsuarioDnn, RegistroRequest request)
        {
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.REGISTRAR_USUARIO + "?idUsuarioDnn=" + Uri.EscapeDataString(idUsuarioDnn ?? string.Empty), content);
            string texto = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(texto);
            }
            return JsonConvert.DeserializeObject<ResponseRegistroUsuario>(texto);
        }

        /// <summary>
        /// Pide que se reenvíe por SMS el código de verificación del usuario de ese celular.
        /// </summary>
        public async Task<ResponseSMS> EnvioSMS(long celular)
        {
            return await PostAsync<ResponseSMS>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.ENVIO_SMS + "?celular=" + celular, null);
        }

        /// <summary>
        /// Asocia la póliza a la cuenta del usuario. Nunca null: si la llamada falla, Error y el
        /// mensaje en ErrorMsg.
        /// </summary>
        public async Task<FavoriteResponse> AddFavoriteNic(FavoriteRequest request)
        {
            try
            {
                return await PostAsync<FavoriteResponse>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.AGREGAR_FAVORITO, request);
            }
            catch (Exception ex)
            {
                return new FavoriteResponse { Error = true, ErrorMsg = ex.Message };
            }
        }

        /// <summary>
        /// Cambia el alias de una póliza del usuario. Nunca null: si la llamada falla, Enviado falso
        /// y el mensaje en Descripcion.
        /// </summary>
        public async Task<EditAliasResponse> EditFavoriteNic(EditAliasRequest request)
        {
            try
            {
                return await PostAsync<EditAliasResponse>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.ACTUALIZAR_ALIAS, request);
            }
            catch (Exception ex)
            {
                return new EditAliasResponse { Enviado = false, Descripcion = ex.Message };
            }
        }

        #endregion

        #region Menú, inbox y noticias

        public async Task<List<Noticia>> GetNoticias(string celular, string tipo)
        {
            return await GetAsync<List<Noticia>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.GETNOTICIAS + "?celular=" + Uri.EscapeDataString(celular ?? string.Empty) + "&tipo=" + Uri.EscapeDataString(tipo));
        }

        /// <summary>
        /// Borra la noticia para el usuario de este teléfono.
        /// </summary>
        public async Task BorrarNoticia(string id)
        {
            await PostStringAsync(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayAppMobileExterno + AppConfiguration.DELETE_NOTICIAS + "?id=" + Uri.EscapeDataString(id) + "&celular=" + Uri.EscapeDataString(App.NumeroCelular ?? string.Empty), null);
        }

        /// <summary>
        /// Pólizas favoritas (suscripciones) del usuario, en el orden en que las asoció.
        /// </summary>
        public async Task<List<ResponseFavorites>> GetFavoritos(string email, int idDnn)
        {
            return await GetAsync<List<ResponseFavorites>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.USUARIO_SUSCRIPCIONES + "?email=" + Uri.EscapeDataString(email ?? string.Empty) + "&idDnn=" + idDnn);
        }

        #endregion

        #region Tus datos y favoritos

        /// <summary>
        /// Verdadero cuando el número es una referencia anterior (AS400) que tiene póliza actual.
        /// </summary>
        public async Task<bool> ValidarPolizaAs400(string poliza)
        {
            return await GetAsync<bool>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.VALIDAR_POLIZA_AS400 + "?poliza=" + Uri.EscapeDataString(poliza ?? string.Empty));
        }

        public async Task<string> GetPolizaAquacis(string polizaAs400)
        {
            return await GetAsync<string>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.POLIZA_AQUACIS + "?poliza=" + Uri.EscapeDataString(polizaAs400 ?? string.Empty));
        }

        /// <summary>
        /// Quita la póliza (Nic) de los favoritos del usuario (CorreoElectronico); Error y ErrorMsg
        /// cuando el servicio no la quita.
        /// </summary>
        public async Task<FavoriteResponse> EliminarFavorito(FavoriteRequest request)
        {
            return await PostAsync<FavoriteResponse>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetec + AppConfiguration.ELIMINAR_FAVORITO, request);
        }

        #endregion

        #region Facturas

        /// <summary>
        /// Estados de pago de los documentos (el filtro del listado de facturas).
        /// </summary>
        public async Task<List<EstadoDocumento>> GetEstadosDocumento()
        {
            return await GetAsync<List<EstadoDocumento>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualCommons + AppConfiguration.ESTADO_PAGO);
        }

        /// <summary>
        /// Una página de documentos de las pólizas (separadas por comas) en ese estado (0: todos);
        /// incluirMora pide el listado que trae también los documentos de mora. Cada documento
        /// trae en num_TotalFilas el total de documentos del filtro.
        /// </summary>
        public async Task<List<Documento>> GetDocumentos(string polizas, int estado, short pagina, short registros, bool incluirMora)
        {
            string ruta = incluirMora ? AppConfiguration.LISTADO_DOCUMENTOS_MORA : AppConfiguration.LISTADO_DOCUMENTOS;
            return await GetAsync<List<Documento>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayCommons + ruta + "?polizas=" + Uri.EscapeDataString(polizas ?? string.Empty) + "&estado=" + estado + "&pagina=" + pagina + "&registros=" + registros);
        }

        /// <summary>
        /// Agrupa los documentos (números separados por comas) en una cuenta agrupada; Data trae su número.
        /// </summary>
        public async Task<Response<string>> AgruparDocumentos(AgruparFacturas agrupar)
        {
            return await PostAsync<Response<string>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualCommons + AppConfiguration.AGRUPAR_DOCUMENTOS, agrupar);
        }

        /// <summary>
        /// Elimina la cuenta agrupada (su número en documentos); sus documentos vuelven al listado.
        /// </summary>
        public async Task<Response<string>> DesagruparDocumentos(DocumentoAgrupado agrupado)
        {
            return await PostAsync<Response<string>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualCommons + AppConfiguration.DESAGRUPAR_DOCUMENTOS, agrupado);
        }

        /// <summary>
        /// Dirección del PDF del documento; ruta es PDF_GET, PDF_GETAGRUPADA, PDF_GETRECIBOCAJA o PDF_GETVOLANTEPAGO.
        /// </summary>
        public async Task<string> GetUrlPdf(string ruta, string documento)
        {
            return await GetAsync<string>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualCommons + ruta + "?documento=" + Uri.EscapeDataString(documento ?? string.Empty));
        }

        #endregion

        #region Pagos e historial

        /// <summary>
        /// Pagos de cd_Usuario (correo o número de documento) con los filtros y la página de la
        /// consulta; vacía si la llamada falla.
        /// </summary>
        public async Task<List<Item>> GetHistorialPagos(ConsultaHistorial consulta)
        {
            try
            {
                return await PostAsync<List<Item>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimiento + AppConfiguration.GETPAGOS, consulta) ?? new List<Item>();
            }
            catch (Exception)
            {
                return new List<Item>();
            }
        }

        /// <summary>
        /// Registra las facturas a pagar; devuelve la dirección del pago en el portal (su penúltimo
        /// segmento es el token), o null si el registro falla.
        /// </summary>
        public async Task<string> RegistrarDocumentoPago(PagoDocumento pagoDocumento)
        {
            try
            {
                return await PostAsync<string>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualPago + AppConfiguration.PAGO, pagoDocumento);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Información del pago registrado con ese token (valores y ReferenciaPago).
        /// </summary>
        public async Task<Pago> ObtenerInformacionPago(string token)
        {
            return await GetAsync<Pago>(AppConfiguration.ApiHostPayRunWay + AppConfiguration.CHECKOUT_PAGO + "?token=" + Uri.EscapeDataString(token ?? string.Empty));
        }

        /// <summary>
        /// Inicia el pago en PSE; null si el pago no se pudo iniciar.
        /// </summary>
        public async Task<PagoResponse> IniciarPago(PagoRequest pagoRequest)
        {
            try
            {
                return await PostAsync<PagoResponse>(AppConfiguration.ApiHostPayRunWay + AppConfiguration.PSE_INICIARPAGO, pagoRequest);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Tipos de persona y bancos de PSE: una List&lt;TipoPersona&gt; y una List&lt;Banco&gt;
        /// (vacía si la llamada falla).
        /// </summary>
        public async Task<List<object>> GetDatosInicialesPSE()
        {
            try
            {
                var listas = await GetAsync<List<Newtonsoft.Json.Linq.JArray>>(AppConfiguration.ApiHostPayRunWay + AppConfiguration.DATOS_INICIALES_PSE);
                return new List<object> { listas[0].ToObject<List<TipoPersona>>(), listas[1].ToObject<List<Banco>>() };
            }
            catch (Exception)
            {
                return new List<object>();
            }
        }

        /// <summary>
        /// Tipos de documento de PSE (sin elementos si la llamada falla).
        /// </summary>
        public async Task<ResponseTipoDocumento> GetTipoDocumento()
        {
            try
            {
                return await GetAsync<ResponseTipoDocumento>(AppConfiguration.ApiHostPayRunWay + AppConfiguration.TIPOS_DOCUMENTO_PSE);
            }
            catch (Exception)
            {
                return new ResponseTipoDocumento { items = new List<TipoDocumento>() };
            }
        }

        /// <summary>
        /// Estado del pago iniciado con ese token (PaymentStatus: APROBADA, PENDIENTE...); null si
        /// la llamada falla.
        /// </summary>
        public async Task<RespuestaPago> ConfirmarPago(PagoConfirmRequest pagoConfirm)
        {
            try
            {
                return await PostAsync<RespuestaPago>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecOficinaVirtualPago + "/" + AppConfiguration.CONFIRMAR_PAGO, pagoConfirm);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Avisa que el pago aprobado se hizo desde la app, para que sus facturas queden pagadas.
        /// Falso si no se pudo marcar.
        /// </summary>
        public async Task<bool> EnviarIndicadorPagoDesdeApp(string cdTicket, string concepto)
        {
            try
            {
                await PostStringAsync(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimiento + "/" + AppConfiguration.MARCAR_TRANSACCION_APP, new { cd_Ticket = cdTicket, ds_ConceptoGeneral = concepto });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Puntos de pago y atención

        /// <summary>
        /// Puntos de pago y oficinas cerca de la posición; vacía si el servicio falla.
        /// </summary>
        public async Task<List<CoordenadaResponse>> GetPuntosPagosYAtencion(double latitud, double longitud)
        {
            try
            {
                return await PostAsync<List<CoordenadaResponse>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayCommons + AppConfiguration.PUNTOS_PAGOS_ATENCION, new CoordenadaRequest { latitude = latitud, longitude = longitud }) ?? new List<CoordenadaResponse>();
            }
            catch (Exception)
            {
                return new List<CoordenadaResponse>();
            }
        }

        /// <summary>
        /// Detalle (servicios, formas de pago, foto) del punto id_CentroAtencion; vacía si falla.
        /// </summary>
        public async Task<List<CoordenadaResponseFoto>> GetDetallesPuntosPagosYAtencion(int idPunto)
        {
            try
            {
                return await GetAsync<List<CoordenadaResponseFoto>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecGatewayCommons + AppConfiguration.PUNTOS_PAGOS_ATENCION_DETAIL + "?id=" + idPunto) ?? new List<CoordenadaResponseFoto>();
            }
            catch (Exception)
            {
                return new List<CoordenadaResponseFoto>();
            }
        }

        #endregion

        #region Mantenimientos y consejos de ahorro

        /// <summary>
        /// Mantenimientos programados cerca de la posición; vacía si el servicio falla.
        /// </summary>
        public async Task<List<MantenimientoResponse>> GetMantenimientos(double latitud, double longitud)
        {
            try
            {
                return await PostAsync<List<MantenimientoResponse>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimientoMitevik + AppConfiguration.MANTENIMIENTOS, new CoordenadaRequest { latitude = latitud, longitude = longitud }) ?? new List<MantenimientoResponse>();
            }
            catch (Exception)
            {
                return new List<MantenimientoResponse>();
            }
        }

        /// <summary>
        /// Consejos de ahorro vigentes; vacía si el servicio falla.
        /// </summary>
        public async Task<List<ConsejoAhorro>> GetConsejosAhorro()
        {
            try
            {
                return await GetAsync<List<ConsejoAhorro>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimientoMitevik + AppConfiguration.CONSEJOS) ?? new List<ConsejoAhorro>();
            }
            catch (Exception)
            {
                return new List<ConsejoAhorro>();
            }
        }

        #endregion

        #region PQR

        public async Task<List<TipoIdentificacion>> GetTiposIdentificacionPQR()
        {
            return await GetAsync<List<TipoIdentificacion>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMaestroPQR + AppConfiguration.GETTIPOSDEIDENTIFICACION);
        }

        public async Task<List<TipoSolicitud>> GetTiposSolicitudPQR()
        {
            return await GetAsync<List<TipoSolicitud>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMaestroPQR + AppConfiguration.GETTIPOSOLICITUDESPQR);
        }

        /// <summary>
        /// Causales del tipo de solicitud dado.
        /// </summary>
        public async Task<List<TipoConcepto>> GetConceptosPQR(int idTipoSolicitud)
        {
            return await GetAsync<List<TipoConcepto>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMaestroPQR + AppConfiguration.GETCONCEPTOSOLICITUD + "?id_TipoSolicitudPQR=" + idTipoSolicitud);
        }

        public async Task<List<Pais>> GetPaises()
        {
            return await GetAsync<List<Pais>>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameGatewayCommons + AppConfiguration.PAISES);
        }

        public async Task<List<Ciudad>> GetCiudades(int idPais)
        {
            return await GetAsync<List<Ciudad>>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameGatewayCommons + AppConfiguration.CIUDADES + "?id_Pais=" + idPais);
        }

        /// <summary>
        /// Radica la PQR (con su adjunto, si lo trae) y devuelve el número de radicado.
        /// </summary>
        public async Task<Radicado> RadicarPQR(RadicacionPQR radicacion)
        {
            return await PostAsync<Radicado>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameMitevikRadicacionPQR, radicacion);
        }

        /// <summary>
        /// null cuando no hay PQR con ese número.
        /// </summary>
        public async Task<PQRRadicada> GetPQRRadicada(string numeroRadicado)
        {
            return await GetAsync<PQRRadicada>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameCONSULTA_PQR + "/" + AppConfiguration.CON_RAD_GETRAD + "?cd_NumeroRadicado=" + Uri.EscapeDataString(numeroRadicado));
        }

        #endregion

        #region Denuncia de fraude

        /// <summary>
        /// POST que, cuando el servicio rechaza la petición, lanza una excepción con el motivo que
        /// responde (el texto del cuerpo), para mostrárselo al usuario.
        /// </summary>
        private async Task<T> PostConMotivoAsync<T>(string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(url, content);
            string texto = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException(string.IsNullOrWhiteSpace(texto) ? response.ReasonPhrase : texto);
            }
            return JsonConvert.DeserializeObject<T>(texto);
        }

        /// <summary>
        /// Sube el archivo al contenedor de Azure (lo crea si no existe, con lectura pública de sus
        /// blobs) con un nombre único, y devuelve su Anexo: la dirección del blob, el nombre original,
        /// la extensión, el tipo, el tamaño y la posición donde se tomó.
        /// </summary>
        public async Task<Anexo> SubirAdjunto(string contenedor, FileModel archivo)
        {
            var container = new Azure.Storage.Blobs.BlobContainerClient(AppConfiguration.AZURE_STORAGE_CONNECTIONSTRING, contenedor);
            await container.CreateIfNotExistsAsync(Azure.Storage.Blobs.Models.PublicAccessType.Blob);
            string extension = archivo.GetExtension.ToLowerInvariant();
            string tipo = TipoContenido(extension);
            var blob = container.GetBlobClient(Guid.NewGuid().ToString("N") + extension);
            long tamano;
            using (var stream = System.IO.File.OpenRead(archivo.FilePath))
            {
                tamano = stream.Length;
                await blob.UploadAsync(stream, new Azure.Storage.Blobs.Models.BlobUploadOptions { HttpHeaders = new Azure.Storage.Blobs.Models.BlobHttpHeaders { ContentType = tipo } });
            }
            return new Anexo
            {
                Location = blob.Uri.ToString(),
                FileName = archivo.GetFileName,
                Extension = extension,
                ContentType = tipo,
                ContentLength = (int)tamano,
                Latitud = archivo.Latitud,
                Longitud = archivo.Longitud
            };
        }

        private static string TipoContenido(string extension)
        {
            switch (extension)
            {
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".mp4":
                    return "video/mp4";
                case ".3gp":
                    return "video/3gpp";
                case ".mov":
                    return "video/quicktime";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Registra la denuncia a nombre del usuario (su correo) y devuelve el mensaje del servicio;
        /// un rechazo lanza una excepción con el motivo.
        /// </summary>
        public async Task<string> RegistrarDenunciaFraude(DenunciaFraude denuncia, string email)
        {
            return await PostConMotivoAsync<string>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameDenunciaFraudes + AppConfiguration.DENUNCIA_FRAUDE + "?email=" + Uri.EscapeDataString(email ?? string.Empty), denuncia);
        }

        #endregion

        #region Reporte de daños, mis reportes y técnicos

        /// <summary>
        /// Predios (póliza y dirección) cerca de la posición; null cuando el servicio no responde.
        /// </summary>
        public async Task<List<Finca>> GetFincas(string lat, string lon)
        {
            try
            {
                return await GetAsync<List<Finca>>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimientoMitevik + AppConfiguration.DIRECCIONES_REPORTE + "?latitud=" + Uri.EscapeDataString(lat) + "&longitud=" + Uri.EscapeDataString(lon));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Respuesta en crudo: "NIC no existe", o el JSON {Poliza: "registro|póliza"} con "ok" en
        /// cada parte que está en regla.
        /// </summary>
        public async Task<string> ValidarNIC(string nic, string email)
        {
            return await GetStringAsync(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimientoMitevik + AppConfiguration.VALIDAR_NIC + "?nic=" + Uri.EscapeDataString(nic ?? string.Empty) + "&email=" + Uri.EscapeDataString(email ?? string.Empty));
        }

        /// <summary>
        /// Registra el reporte a nombre del usuario (su correo); un rechazo lanza una excepción con
        /// el motivo.
        /// </summary>
        public async Task<ReporteDanoResponse> RegistrarReporteDano(ReporteDanosModel reporte, string email)
        {
            return await PostConMotivoAsync<ReporteDanoResponse>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameMitevikReporteDanos + AppConfiguration.REPORTE_DANO + "?email=" + Uri.EscapeDataString(email ?? string.Empty), reporte);
        }

        /// <summary>
        /// Una página de los reportes del usuario, del más reciente al más antiguo; resuelto null
        /// trae todos. Cada fila trae TotalRowCount, el total de reportes del filtro.
        /// </summary>
        public async Task<List<MiReporte>> GetMisReportes(string email, bool? resuelto, short pagina, short registros)
        {
            return await GetAsync<List<MiReporte>>(AppConfiguration.ApiHostMitevikAQ + AppConfiguration.AppNameMitevikGetReporteDanos + AppConfiguration.GET_REPORTE_DANO + "?email=" + Uri.EscapeDataString(email ?? string.Empty) + (resuelto == null ? string.Empty : "&resuelto=" + (resuelto.Value ? "true" : "false")) + "&pagina=" + pagina + "&registros=" + registros);
        }

        /// <summary>
        /// El técnico con ese código de carné; null si no hay ninguno.
        /// </summary>
        public async Task<Contratista> GetContratista(string codigoCarne)
        {
            return await GetAsync<Contratista>(AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimiento + AppConfiguration.GET_CONTRATISTA + "?codigoCarne=" + Uri.EscapeDataString(codigoCarne ?? string.Empty));
        }

        #endregion
    }
}
