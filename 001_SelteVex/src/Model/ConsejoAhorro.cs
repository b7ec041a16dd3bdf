/*
 * Holds four strings (codigo, descripcion, imagen, observacion) and a boolean estado;
 * NavigationService hands these to DescripcionPage and, in collections, to AhorroEnergiaPage.
 */
namespace SelteVex.Model
{
    public class ConsejoAhorro
    {

        public string codigo { get; set; }

        public string descripcion { get; set; }

        public string imagen { get; set; }

        public string observacion { get; set; }


        public bool estado { get; set; }
    }
}
