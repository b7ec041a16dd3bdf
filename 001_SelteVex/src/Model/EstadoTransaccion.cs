/*
 * ResponseTransaccion wraps a data list of EstadoTransaccion entries, each a string Key with a
 * string Value, so codes are compared as text.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class EstadoTransaccion
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ResponseTransaccion
    {
        public List<EstadoTransaccion> data { get; set; }
    }
}
