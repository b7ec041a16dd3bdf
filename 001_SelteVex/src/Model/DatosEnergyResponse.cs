/*
 * Row shape for ResponseEnergy.Table1: poliza, circuito and alias, all kept as plain strings.
 */
using Xamarin.Forms;

namespace SelteVex.Model
{ 
    public class DatosEnergyResponse
    {
        public string poliza { get; set; }
        public string circuito { get; set; }
        public string alias { get; set; }
    }
}
