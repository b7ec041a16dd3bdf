/*
 * SQLite row for a user, keyed by an auto-incremented Id. It holds names, NIC and phone as longs,
 * email, two consent flags, an external user id, and a document type and number.
 */
using SQLite;

namespace SelteVex.Model {
    public class Usuario {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string NombreUsuario { get; set; }
        public string ApellidoUsuario { get; set; }
        public long NIC { get; set; }
        public long NumeroCelular { get; set; }
        public string CorreoElectronico { get; set; }
        public bool AceptaTerminosYCondiciones { get; set; }
        public bool PQRPorMediosElectronicos { get; set; }
        public int IdUsuarioDnn { get; set; }
        public int TipoDocumento { get; set; }
        public string NumeroDocumento { get; set; }

        /// <summary>
        /// The hash is just Id, so every row whose Id is still 0 hashes alike; Equals is not
        /// overridden, so equality stays by reference.
        /// </summary>
        public override int GetHashCode() {
            return Id;
        }
    }
}
