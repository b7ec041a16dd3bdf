/*
 * Outgoing report with contact, poliza, damage and location fields, plus an Adjunto array of
 * untyped items.
 */
using System;


namespace SelteVex.Model
{
    public class ReporteDanosModel
    {
        /// <summary>
        /// Nullable, so it stays null until an id is assigned.
        /// </summary>
        public long? id_ReporteDano { get; set; }
        public String cd_Nombres { get; set; }
        public String cd_Apellidos { get; set; }
        public String cd_Email { get; set; }
        public String cd_Telefono { get; set; }
        public String cd_Direccion { get; set; }
        public String cd_PuntoReferencia { get; set; }
        public String cd_Poliza { get; set; }
        public String cd_TipoDano { get; set; }
        public String ds_DescripcionDano { get; set; }
        public String cd_UbicacionDano { get; set; }
        /// <summary>
        /// Coordinates are non-nullable doubles, so an unset location stays 0, 0.
        /// </summary>
        public double Longitud { set; get; }
        public double Latitud { set; get; }
        public Object[] Adjunto { get; set; }
        public bool ind_App { get; set; }
    }
}
