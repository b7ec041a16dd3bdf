/*
 * SQLite row holding a sync timestamp; Id is assigned by the database on insert.
 */
using SQLite;

namespace SelteVex.Model
{
    public class FechaSync
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Stored as a string, so its format is whatever the writer uses, and ordering compares
        /// characters, not times.
        /// </summary>
        public string FechaSyncro { get; set; }
    }
}
