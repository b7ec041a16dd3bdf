using SelteVex.DataBase;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Otras noticias; la página carga la lista cada vez que aparece.
    /// </summary>
    public class OtrasNoticiasViewModel : NoticiasTipoViewModel
    {
        public OtrasNoticiasViewModel() : base(DataAccess.TipoOtrasNoticias)
        {
        }
    }
}
