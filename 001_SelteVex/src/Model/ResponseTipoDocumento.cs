using System.Collections.Generic;

namespace SelteVex.Model
{
    /// <summary>
    /// Respuesta de GetTipoDocumento: los tipos de documento de PSE bajo "items".
    /// </summary>
    public class ResponseTipoDocumento
    {
        public List<TipoDocumento> items { get; set; }
    }
}
