// Stand-in for the water utility's web services (not reachable here): the services' data, in memory,
// loaded from seed.json and changed only by requests.
using Newtonsoft.Json.Linq;

namespace SelteVex.Server
{
    public class State
    {
        /// <summary>Todo el estado: las claves de seed.json (parametros, cuentas, puntos...).</summary>
        public JObject Datos { get; }

        /// <summary>Tomarlo para cambiar el estado (y para leer lo que otra petición pueda cambiar).</summary>
        public object Bloqueo { get; } = new object();

        private readonly Dictionary<string, int> ultimos = new Dictionary<string, int>();

        public State(string seedPath)
        {
            Datos = JObject.Parse(File.ReadAllText(seedPath));
        }

        /// <summary>La lista de esa clave; si no existe, la crea vacía.</summary>
        public JArray Lista(string key)
        {
            lock (Bloqueo)
            {
                if (!(Datos[key] is JArray lista))
                {
                    lista = new JArray();
                    Datos[key] = lista;
                }
                return lista;
            }
        }

        /// <summary>
        /// Siguiente número para un elemento nuevo de la lista: uno más que el mayor ya dado o
        /// guardado (el primer miembro id_* numérico de cada elemento, o la cuenta de elementos).
        /// </summary>
        public int SiguienteId(string key)
        {
            lock (Bloqueo)
            {
                if (!ultimos.TryGetValue(key, out int ultimo))
                {
                    var lista = Lista(key);
                    ultimo = lista.Count;
                    foreach (var elemento in lista.OfType<JObject>())
                    {
                        var id = elemento.Properties().FirstOrDefault(p => p.Name.StartsWith("id_", StringComparison.OrdinalIgnoreCase));
                        if (id != null && int.TryParse(id.Value.ToString(), out int n) && n > ultimo)
                        {
                            ultimo = n;
                        }
                    }
                }
                ultimos[key] = ++ultimo;
                return ultimo;
            }
        }
    }
}
