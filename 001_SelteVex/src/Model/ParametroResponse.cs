/*
 * One parameter row; cd_Parametro identifies it and ds_Valor holds its value as text, so typed use
 * requires parsing.
 */
using System;

using SQLite;

namespace SelteVex.Model
{
    public class ParametroResponse
    {
        public int id_Parametro { get; set; }

        public string cd_Parametro { get; set; }
        public string ds_Parametro { get; set; }

        public string ds_Valor { get; set; }

        public bool ind_Activo { get; set; }
        /// <summary>
        /// object-typed, so it can hold a number, text or null depending on the payload.
        /// </summary>
        public object id_Contrato { get; set; }
        public int id_Creado { get; set; }
        public DateTime dt_Creado { get; set; }
        public int id_Modificado { get; set; }
        public DateTime dt_Modificado { get; set; }
        public int num_TotalFilas { get; set; }
    }
}
