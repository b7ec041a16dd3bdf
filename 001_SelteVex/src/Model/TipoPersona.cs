namespace SelteVex.Model
{
    /// <summary>
    /// Tipo de persona de PSE: 0 natural, 1 jurídica.
    /// </summary>
    public class TipoPersona
    {
        public int Value { get; set; }
        public string Description { get; set; }
    }
}
