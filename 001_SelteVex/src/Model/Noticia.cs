/*
 * SQLite-stored news entry. Its key id_Noticias comes from the data rather than being
 * auto-incremented, so two rows with the same id cannot coexist in the table.
 */
using System;
using SQLite;
namespace SelteVex.Model
{
    public class Noticia
    {
        [PrimaryKey]
        public int id_Noticias { get; set; }


        public string ds_Titulo { get; set; }

        public string ds_Cuerpo { get; set; }


        public string cd_Telefono { get; set; }

        /// <summary>
        /// A bool stored with the row, false unless set.
        /// </summary>
        public bool leida { get; set; }

        public int id_Creado { get; set; }

        public int id_Modificado { get; set; }

        public DateTime dt_Creado { get; set; }

        public DateTime dt_Modificado { get; set; }

        public bool ind_Activo { get; set; }

        public bool ind_Eliminado { get; set; }

        public string cd_TipoNoticia { get; set; }

        public string nm_TipoNoticia { get; set; }

        public int TotalRowCount { get; set; }
    }
}
