namespace SelteVex.Model
{
    /// <summary>
    /// Respuesta de IniciarPago: la dirección del banco (PSE) donde el usuario hace el pago.
    /// </summary>
    public class PagoResponse
    {
        public string BankUrl { get; set; }
    }
}
