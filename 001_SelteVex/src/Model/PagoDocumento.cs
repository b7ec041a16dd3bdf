/*
 * Selects documents by NumeroDocumento values, which are longs, while Documento.NumeroFactura is a
 * string, so those numbers have to be parsed to fill this list.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class PagoDocumento
    {
        public List<long> NumeroDocumento { get; set; }
        public string uid_Contrato { get; set; }
        public UserInfo userInfo { get; set; }
    }
}
