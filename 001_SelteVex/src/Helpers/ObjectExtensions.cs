using Newtonsoft.Json;

namespace SelteVex.Helpers
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as JSON text, with the same member names the services use.
        /// </summary>
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
