using SelteVex.DataBase;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Todas las noticias y novedades (otras noticias y boletines de prensa juntos); la página no
    /// recarga al aparecer, así que la lista se carga al crearse.
    /// </summary>
    public class NoticiasNovedadesListaViewModel : NoticiasTipoViewModel
    {
        public NoticiasNovedadesListaViewModel() : base(DataAccess.TipoOtrasNoticias, DataAccess.TipoBoletinesPrensa)
        {
            GetNoticia();
        }
    }
}
