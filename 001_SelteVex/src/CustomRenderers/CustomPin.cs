using Xamarin.Forms.Maps;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Pin de un punto: EsPuntoPago es el cd_PuntoPago ("0" la posición seleccionada), Url el horario,
    /// Id el centro e idPunto el id_CentroAtencion con que se piden los detalles.
    /// </summary>
    public class CustomPin : Pin
    {
        public string EsPuntoPago { get; set; }
        public string Url { get; set; }
        public int idPunto { get; set; }
        public new string Id { get; set; }
    }
}
