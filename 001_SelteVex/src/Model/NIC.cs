/*
 * Holds a nic string and an IsHintItem flag that defaults to false.
 */
namespace SelteVex.Model
{
    public class NIC
    {
        public string nic { get; set; }
        public bool IsHintItem { get; set; }
    }
}
