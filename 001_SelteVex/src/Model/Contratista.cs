namespace SelteVex.Model
{
    /// <summary>
    /// Técnico de un contratista, buscado por el código de su carné; Foto viene en base64 (null sin
    /// foto).
    /// </summary>
    public class Contratista
    {
        public string CodigoCarne { get; set; }
        public string Foto { get; set; }
        public string Cedula { get; set; }
        public string Nombre { get; set; }
        public string Apellidos { get; set; }
        public string EmpreContrat { get; set; }
        public string Cargo { get; set; }
    }
}
