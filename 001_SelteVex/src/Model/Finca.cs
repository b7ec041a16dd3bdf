/*
 * Pairs a nic with its direccion, both as strings.
 */
namespace SelteVex.Model
{
    public class Finca
    {
        public string nic { get; set; }
        public string direccion { get; set; }
    }
}
