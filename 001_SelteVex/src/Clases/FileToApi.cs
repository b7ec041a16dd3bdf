namespace SelteVex.Clases
{
    /// <summary>
    /// Archivo adjunto de la PQR tal como viaja al servicio: nombre y contenido (Newtonsoft lo
    /// envía en base64).
    /// </summary>
    public class FileToApi
    {
        public byte[] DataArray { get; set; }
        public string FileName { get; set; }
    }
}
