/*
 * One report row with contact, poliza and damage fields, a resolved flag and a nullable
 * TotalRowCount.
 */
using System;

namespace SelteVex.Model
{
    public class MiReporte
    {
        public int id_ReporteDano { get; set; }

        public string cd_Nombres { get; set; }

        public string cd_Apellidos { get; set; }

        public string cd_Direccion { get; set; }

        public string cd_Telefono { get; set; }

        public string cd_Email { get; set; }

        public string cd_Poliza { get; set; }

        public string cd_TipoDano { get; set; }

        public string ds_DescripcionDano { get; set; }

        public string ds_Observaciones { get; set; }

        public DateTime dt_Creado { get; set; }

        private String _cd_NumeroAvisoCurrent;
        /// <summary>
        /// The getter substitutes the literal Sin asignar for a null or empty value and writes it
        /// into the backing field. After the first read the property never returns null or empty,
        /// and serializing it emits that literal instead of null.
        /// </summary>
        public String cd_NumeroAvisoCurrent
        {
            get 
            {
                if (string.IsNullOrEmpty(_cd_NumeroAvisoCurrent))
                {
                    _cd_NumeroAvisoCurrent = "Sin asignar"; 
                }
                
                return _cd_NumeroAvisoCurrent; 
            }
            set { _cd_NumeroAvisoCurrent = value; }
        }

        public Boolean ind_resuelto { get; set; }

        public Int32? TotalRowCount { get; set; }

    }
}
