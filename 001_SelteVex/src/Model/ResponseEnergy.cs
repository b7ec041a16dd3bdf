/*
 * Wraps the Table1 list of DatosEnergyResponse rows; the list is null until set.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class ResponseEnergy
    {
        public List<DatosEnergyResponse> Table1 { get; set; }
    }
}
