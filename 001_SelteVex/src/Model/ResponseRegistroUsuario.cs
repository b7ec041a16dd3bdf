/*
 * Holds a Pin string and a Celular stored as a long, so leading zeros are not kept.
 */
namespace SelteVex.Model
{
    public class ResponseRegistroUsuario
    {
        public string Pin { get; set; }
        public long Celular { get; set; }
    }
}
