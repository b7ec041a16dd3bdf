/*
 * Two data holders: Banco, a flat record of bank and collector codes, names and integer ids, and
 * responseBanco, whose data property wraps a list of them.
 */
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class Banco
    {
        public string nm_Banco { get; set; }
        public string cd_Banco { get; set; }
        public int Id_Recaudadora { get; set; }
        public int Id_Contrato { get; set; }
        /// <summary>
        /// cd_Recaudadora and nm_Recaudadora are typed object, so a value of any type, or null, can
        /// be assigned.
        /// </summary>
        public object cd_Recaudadora { get; set; }
        public object nm_Recaudadora { get; set; }
        public int id_Entidad { get; set; }
        public int id_Punto { get; set; }
        public int id_Caja { get; set; }
    }

    public class responseBanco
    {
        public List<Banco> data { get; set; }
    }

}
