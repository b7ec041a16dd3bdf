using System.Net.Http;
using System.Text; 

namespace SelteVex.Helpers
{
    public class XmlContent : StringContent
    {
        public XmlContent(string content, string mediaType = "application/xml") : base(content, Encoding.UTF8, mediaType)
        {
        }

        /// <summary>
        /// Body is obj as JSON text, sent as UTF-8 under the application/xml media type.
        /// </summary>
        public XmlContent(object obj) : this(Newtonsoft.Json.JsonConvert.SerializeObject(obj), "application/xml")
        {
        }
    }
}
