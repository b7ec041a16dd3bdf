namespace SelteVex.Model
{
    /// <summary>
    /// Datos del pagador y del banco que IniciarPago envía a PSE.
    /// </summary>
    public class DatosAdicionales
    {
        public int CodigoBancoSeleccionado { get; set; }
        public string NombreBancoSeleccionado { get; set; }
        public string TipoPersonaSeleccionado { get; set; }
        public string TipoDocumento { get; set; }
        public string TipoDeIdentificacion { get; set; }
        public string NoIdentificacion { get; set; }
        public string Nombre { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
    }
}
