/*
 * Reports whether an item is registrable and has an incident, with code, notice number and
 * message.
 */
namespace SelteVex.Model
{
    public class RespuestaReporte
    {
        public bool registrable { get; set; }
        public bool incidencia { get; set; }
        public string codigo { get; set; }
        public string numeroAviso { get; set; }
        public string msj { get; set; }
    }
}
