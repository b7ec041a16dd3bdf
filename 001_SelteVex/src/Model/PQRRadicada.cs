/*
 * Aggregates one filed request: the radicacionPQR header, its typed adjuntoPQR list, and the
 * untyped gestion and final-answer fields.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class PQRRadicada
    {
        public PQRRadicadaRespuesta radicacionPQR { get; set; }
        public List<AdjuntoPQR> adjuntoPQR { get; set; }
        /// <summary>
        /// Typed as object, these accept any JSON value shape, so readers must check the runtime
        /// type before use.
        /// </summary>
        public List<object> adjuntosGestion { get; set; }
        public object adjuntosRespuestaFinal { get; set; }
        public object fechaRespuestaFinal { get; set; }
        public string fechaEsperaRespuesta { get; set; }
        public string dsRespuestaFinal { get; set; }
        public bool indRespuestaFinal { get; set; }
        public string adjuntoPQR_nm_Archivo { get; set; }
        public int id_AdjuntoPQR { get; set; }
        public string adjuntoPQR_cd_RutaContenedorAzure { get; set; }
    }
}
