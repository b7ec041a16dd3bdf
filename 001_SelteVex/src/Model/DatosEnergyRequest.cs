namespace SelteVex.Model
{
    /// <summary>
    /// Request pairing a policy number with an email.
    /// </summary>
    public class DatosEnergyRequest
    {
        public string poliza { get; set; }
        public string email { get; set; }
    }
}
