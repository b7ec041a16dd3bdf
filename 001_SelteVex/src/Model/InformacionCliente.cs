namespace SelteVex.Model
{
    /// <summary>
    /// El cliente que pagó, en la respuesta de ConfirmarPago (RespuestaPago.InformacionCliente).
    /// </summary>
    public class InformacionCliente
    {
        public string Name { get; set; }
        public Identification Identification { get; set; }
        public string Email { get; set; }
    }
}
