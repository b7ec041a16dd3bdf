namespace SelteVex.Model
{
    /// <summary>
    /// Quién paga, en la información del pago registrado (Pago.InformacionPago).
    /// </summary>
    public class InformacionPago
    {
        public string NombreCompleto { get; set; }
        public string TipoIdentificacion { get; set; }
        public string NumeroIdentificacion { get; set; }
        public string Usuario { get; set; }
        public string Correo { get; set; }
        public string DireccionIP { get; set; }
        public int EstadoPago { get; set; }
        public bool Finalizado { get; set; }
    }
}
