/*
 * Three location records. CoordenadaResponse describes a place with double coordinates, city,
 * address, centre and schedule texts and a Visible flag. CoordenadaResponseFoto describes the same
 * kind of place with its coordinates as strings, several object-typed fields and a photo name with
 * a string payload. Both embed a Coordenada, whose latitude and longitude are doubles but whose
 * altitude, accuracies, speed and course are strings.
 */
namespace SelteVex.Model
{
    public class CoordenadaResponse
    {
        /// <summary>
        /// Nested position kept beside the flat latitud and longitud; nothing here keeps the two in
        /// agreement.
        /// </summary>
        public Coordenada Coordenada { get; set; }
        public double latitud { get; set; }
        public double longitud { get; set; }
        public string ciudad { get; set; }
        public string depto { get; set; }
        public string direccion { get; set; }
        public string centro { get; set; }
        public string horario { get; set; }
        public string cd_PuntoPago { get; set; }
        public string Servicios { get; set; }
        public string FormasPago { get; set; }
        /// <summary>
        /// Plain bool that defaults to false until something sets it.
        /// </summary>
        public bool Visible { get; set; }

        public int id_CentroAtencion { get; set; }
        /// <summary>
        /// The centre's name as it came (null stays null; braces are plain text).
        /// </summary>
        public string CentroCiudad { get { return centro; } }
    }
    public class Coordenada
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Altitude { get; set; }
        public string HorizontalAccuracy { get; set; }
        public string VerticalAccuracy { get; set; }
        public string Speed { get; set; }
        public string Course { get; set; }
        public bool IsUnknown { get; set; }
    }
    /// <summary>
    /// Unlike CoordenadaResponse, latitude and longitude here are strings, puntodepago is an
    /// integer, and there is no Visible flag.
    /// </summary>
    public class CoordenadaResponseFoto
    {
        public Coordenada Coordenada { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        /// <summary>
        /// These object-typed members accept any value, so whoever fills them decides their shape.
        /// </summary>
        public object localizacion { get; set; }
        public object sectores { get; set; }
        public object fechaprograma { get; set; }
        public object entrada { get; set; }
        public object salida { get; set; }
        public string direccion { get; set; }
        public object nic { get; set; }
        public string centro { get; set; }
        public string horario { get; set; }
        public int puntodepago { get; set; }
        public string ciudad { get; set; }
        public string cd_PuntoPago { get; set; }

       

        public int id_CentroAtencion { get; set; }

        public string nm_Foto { get; set; }
        /// <summary>
        /// The photo content travels as a string next to its nm_Foto name.
        /// </summary>
        public string bynary_Foto { get; set; }

        public string Servicios { get; set; }
        public string FormasPago { get; set; }
    }
}
