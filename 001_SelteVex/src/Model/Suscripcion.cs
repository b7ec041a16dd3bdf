/*
 * Holds a single cd_Poliza string.
 */
namespace SelteVex.Model
{
    public class Suscripcion
    {
        public string cd_Poliza { get; set; }
    }
}
