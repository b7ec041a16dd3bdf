namespace SelteVex.Model
{
    /// <summary>
    /// Respuesta de ApiService.Get: IsSuccess falso cuando el servicio falla o no responde.
    /// </summary>
    public class Response<T>
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
