/*
 * SQLite row holding one token string, keyed by an auto-incremented Id.
 */
using SQLite;

namespace SelteVex.Model
{
    public class TokenHub
    {
        [SQLite.PrimaryKey,SQLite.AutoIncrement]
        public int Id { get; set; }
        public string token { get; set; }
    }
}
