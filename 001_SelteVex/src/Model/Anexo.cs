/*
 * Holds file metadata (location, name, extension, content type and integer length) together with a
 * latitude and longitude pair of doubles.
 */
namespace SelteVex.Model
{
    public class Anexo
    {
        public string Location { get; set; }
        public string Extension { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public int ContentLength { get; set; }
    }

}
