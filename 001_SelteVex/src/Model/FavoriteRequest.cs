/*
 * Request naming an email, a Nic and a user id, with the SuscribePoliza flag, which is false
 * unless set.
 */
namespace SelteVex.Model
{
    public class FavoriteRequest
    {
        public string CorreoElectronico { get; set; }
        public string Nic { get; set; }
        public bool SuscribePoliza { get; set; }
        public int IdUsuarioDnn { get; set; }
    }
}
