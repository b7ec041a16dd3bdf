/*
 * SQLite row pairing an int Validado with the Digitado string, keyed by an auto-incremented Id.
 */
using SQLite;

namespace SelteVex.Model
{
    public class ValidarCodigo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Validado { get; set; }
        public string Digitado { get; set; }
    }
}
