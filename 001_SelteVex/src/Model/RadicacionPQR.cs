/*
 * Filing request for a PQR. The ids id_TipoIdentificacion, id_TipoSolicitudPQR and id_ConceptoPQR
 * are strings here, while PQRRadicadaRespuesta holds the same ids as int.
 */
namespace SelteVex.Model
{
    public class RadicacionPQR
    {
        public string cd_Email { get; set; }
        public bool ind_Autorizo { get; set; }
        public string id_TipoIdentificacion { get; set; }
        public string cd_Identificacion { get; set; }
        public string cd_Nombres { get; set; }
        public string cd_Apellidos { get; set; }        
        public string cd_Direccion { get; set; }
        public string cd_Telefono { get; set; }
        public string cd_Celular { get; set; }
        public string cd_Poliza { get; set; }
        public string id_TipoSolicitudPQR { get; set; }
        public string id_ConceptoPQR { get; set; }
        public string cd_Registrado { get; set; }
        public string ds_Comentarios { get; set; }
        /// <summary>
        /// object-typed, so any attachment shape is sent as given.
        /// </summary>
        public object Adjunto { get; set; }
        public string cd_TipoIdentificacion { get; set; }
        public string cd_TipoSolicitudPQR { get; set; }
        public string cd_ConceptoPQR { get; set; }
        public bool ind_App { get; set; }
        public string nm_Pais { get; set; }
        /// <summary>
        /// id_Pais and id_Ciudad are nullable, so an unknown id stays null instead of 0, while
        /// nm_Pais, nm_Ciudad and nm_Barrio carry the names as text.
        /// </summary>
        public int? id_Pais { get; set; }
        public string nm_Ciudad { get; set; }
        public int? id_Ciudad { get; set; }
        public string nm_Barrio { get; set; }
    }
}
