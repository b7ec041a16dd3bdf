/*
 * Flat header record of a filed PQR, plus AdjuntoPQR describing one stored attachment. Many
 * members are typed object rather than string or int. They accept any JSON shape, null included,
 * and callers must inspect the runtime type before using them.
 */
using System;

namespace SelteVex.Model
{
    public class PQRRadicadaRespuesta
    {
        public int id_RadicacionPQR { get; set; }
        public string cd_NumeroRadicado { get; set; }
        public string cd_Email { get; set; }
        public string uid_Base { get; set; }
        public bool ind_Autorizo { get; set; }
        public string cd_Autorizo { get; set; }
        public int id_TipoIdentificacion { get; set; }
        public string nm_TipoIdentificacion { get; set; }
        public string cd_Identificacion { get; set; }
        public string cd_Nombres { get; set; }
        public string cd_Apellidos { get; set; }
        public string nm_Ciudad { get; set; }
        public string nm_Barrio { get; set; }
        public string nm_Pais { get; set; }
        public string cd_Direccion { get; set; }
        public string cd_Telefono { get; set; }
        public string cd_Celular { get; set; }
        public int id_EstadoPQR { get; set; }
        public string nm_EstadoPQR { get; set; }
        public int id_TipoSolicitudPQR { get; set; }
        /// <summary>
        /// nm_TipoSolicitudPQR and nm_ConceptoPQR are object, while their id_ partners are int, so
        /// a name can arrive in a different shape from its id.
        /// </summary>
        public Object nm_TipoSolicitudPQR { get; set; }
        public int id_ConceptoPQR { get; set; }
        public Object nm_ConceptoPQR { get; set; }
        public string cd_Registrado { get; set; }
        public Object ds_Comentarios { get; set; }
        public Object cd_Comentarios { get; set; }
        public string cd_Poliza { get; set; }
        public Object dt_Radicado { get; set; }
        /// <summary>
        /// Unlike the object-typed dt_Radicado, dt_Finalizado and dt_Consulta, this is a DateTime,
        /// so an absent value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime dt_Vencimiento { get; set; }
        public Object dt_Finalizado { get; set; }
        public Object dt_Consulta { get; set; }
        public Object ds_Gestion { get; set; }        
        public Object ind_Adjuntos { get; set; }
        public Object nm_Archivo { get; set; }
        public Object nm_ArchivoGestion { get; set; }
        public Object nm_ArchivoRespuestaFinal { get; set; }
        public Object Guid_Base { get; set; }
        /// <summary>
        /// TotalRowCount is object here, whereas MiReporte uses int? and Noticia uses int.
        /// </summary>
        public Object TotalRowCount { get; set; }
        public Object id_Archivo { get; set; }
        public Object id_ArchivoRespuestaFinal { get; set; }
        public Object id_ArchivoGestion { get; set; }
    }
    /// <summary>
    /// One attachment record; ind_Gestion and ind_RespuestaFinal are bool flags that read false
    /// unless set, and cd_RutaContenedorAzure holds its storage path as text.
    /// </summary>
    public class AdjuntoPQR
    {
        public int id_AdjuntoPQR { get; set; }
        public int id_RadicacionPQR { get; set; }
        public string cd_RutaContenedorAzure { get; set; }
        public string nm_Archivo { get; set; }
        public string nm_ContentType { get; set; }
        public string nm_Extension { get; set; }
        public bool ind_Gestion { get; set; }
        public bool ind_RespuestaFinal { get; set; }
    }
}
