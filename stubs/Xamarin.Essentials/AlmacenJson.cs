// Stand-in helper for Xamarin.Essentials' storage (not served here): a JSON file of key/value
// pairs in the data folder (SELTEVEX_DATA, default ./data), as the phone keeps shared preferences.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    internal sealed class AlmacenJson
    {
        readonly string nombreArchivo;
        readonly object candado = new object();

        internal AlmacenJson(string nombreArchivo)
        {
            this.nombreArchivo = nombreArchivo;
        }

        // Read on every call, so a changed SELTEVEX_DATA or file is seen.
        string Ruta => Path.Combine(Path.GetFullPath(Environment.GetEnvironmentVariable("SELTEVEX_DATA") ?? "./data"), nombreArchivo);

        JObject Leer()
        {
            var ruta = Ruta;
            return File.Exists(ruta) ? JObject.Parse(File.ReadAllText(ruta)) : new JObject();
        }

        internal bool Contiene(string clave)
        {
            lock (candado)
                return Leer().ContainsKey(clave);
        }

        internal T Obtener<T>(string clave, T porDefecto)
        {
            lock (candado)
            {
                var valor = Leer()[clave];
                return valor == null || valor.Type == JTokenType.Null ? porDefecto : valor.ToObject<T>();
            }
        }

        internal void Guardar<T>(string clave, T valor)
        {
            lock (candado)
            {
                var datos = Leer();
                datos[clave] = valor == null ? JValue.CreateNull() : JToken.FromObject(valor);
                var ruta = Ruta;
                Directory.CreateDirectory(Path.GetDirectoryName(ruta));
                File.WriteAllText(ruta, datos.ToString(Formatting.Indented));
            }
        }
    }
}
