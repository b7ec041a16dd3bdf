/*
 * One payment transaction row with bank, gateway, amount and status fields. num_TotalPagar holds
 * the number and num_TotalPagarFormateado holds text that is supplied separately, and nothing here
 * keeps the two in agreement.
 */
using System;

namespace SelteVex.Model
{
    public class Item
    {
        public string id_Transaccion { get; set; }

        public string cd_RefPago { get; set; }

        public string nm_NombreBanco { get; set; }

        public string cd_Gateway { get; set; }

        public string ds_ConceptoGeneral { get; set; }

        public double num_TotalPagar { get; set; }

        public string num_TotalPagarFormateado { get; set; }

        public string cd_Trazabilidad { get; set; }

        /// <summary>
        /// The status appears three ways, as a numeric id, a code and a name, and each is set
        /// independently.
        /// </summary>
        public int id_estadoTransaccion { get; set; }

        public string cd_estado { get; set; }

        public string nm_estado { get; set; }

        public DateTime dt_Creado { get; set; }

        public int num_TotalFilas { get; set; }

        public string cd_Id_UsuarioExterno { get; set; }

        public string nm_Nombre_UsuarioExterno { get; set; }
    }
}
