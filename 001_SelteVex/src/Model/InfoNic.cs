/*
 * Location record where Nic is an integer, unlike the string nic used by Finca and NIC.
 */
namespace SelteVex.Model
{
    public class InfoNic
    {
        public int Nic { get; set; }

        public string Direccion { get; set; }

        public string Ubicacion { get; set; }
    }
}
