/*
 * Wraps a string as a UTF-8 HTTP body whose media type defaults to application/xml; the object
 * overload sends obj.ToJson() through the same constructor.
 */
using System.Net.Http;
using System.Text; 

namespace SelteVex.Helpers
{
    public class XmlContent : StringContent
    {
        public XmlContent(string content, string mediaType = "application/xml") : base(content, Encoding.UTF8, mediaType)
        {
        }

        public XmlContent(object obj) : this(obj.ToJson(), "application/xml")
        {
        }
    }
}
