/*
 * Maps one scheduled entry from JSON; JsonProperty renames Inicio to entrada, Fin to salida and
 * nm_sectores to sectores, while the JSON dates stay strings.
 */
using Newtonsoft.Json;

namespace SelteVex.Model
{
    public class MantenimientoResponse
    {
        /// <summary>
        /// Coordinates arrive as strings and have to be parsed before numeric use, and the result
        /// depends on the decimal separator used.
        /// </summary>
        [JsonProperty(PropertyName = "Latitud")]
        public string latitud { get; set; }

        [JsonProperty(PropertyName = "Longitud")]
        public string longitud { get; set; }

        [JsonProperty(PropertyName = "nm_sectores")]
        public string sectores { get; set; }

        [JsonProperty(PropertyName = "Inicio")]
        public string entrada { get; set; }        

        [JsonProperty(PropertyName = "Fin")]
        public string salida { get; set; }

        [JsonProperty(PropertyName = "dt_fechaprogramacion")]
        public string fechaprograma { get; set; }
    }
    
}
