/*
 * Saved location record with display helpers for a picker and a label.
 */
namespace SelteVex.Model
{
    public class NicFavorito
    {
        public string celular { get; set; }

        public string nic { get; set; }

        public string departamento { get; set; }

        public string municipio { get; set; }

        public string barrio { get; set; }

        public string direccion { get; set; }

        public string alias { get; set; }

        public string circuito { get; set; }

        public bool Seleccionado { get; set; } = false;

        /// <summary>
        /// Falls back to nic only when alias and direccion are both null or empty; when just one is
        /// missing, alias Casa with no direccion gives Casa - .
        /// </summary>
        public string PickerDisplayName => $"{alias} - {direccion}" == " - " ? nic : $"{alias} - {direccion}";

        /// <summary>
        /// Has no fallback: a null municipio and barrio give  - .
        /// </summary>
        public string LabelDisplayName => $"{municipio} - {barrio}";
    }
}
