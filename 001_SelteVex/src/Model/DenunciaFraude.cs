/*
 * Carries the fields of a DenunciaFraude submission: contact strings, a description, the poliza, a
 * Latitud/Longitud pair and an array of Anexo attachments.
 */
namespace SelteVex.Model
{
    public class DenunciaFraude
    {
        public string cd_Nombres { get; set; }
        public string cd_Apellidos { get; set; }
        public string cd_Email { get; set; }
        public string cd_Telefono { get; set; }
        public string ds_Descripcion { get; set; }
        public string cd_poliza { get; set; }
        /// <summary>
        /// Latitud and Longitud are non-nullable doubles, so an unset position stays 0, 0 rather
        /// than null.
        /// </summary>
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public Anexo[] Adjunto { get; set; }
    }
}
