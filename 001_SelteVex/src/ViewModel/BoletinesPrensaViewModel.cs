using SelteVex.DataBase;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Boletines de prensa; la página carga la lista cada vez que aparece.
    /// </summary>
    public class BoletinesPrensaViewModel : NoticiasTipoViewModel
    {
        public BoletinesPrensaViewModel() : base(DataAccess.TipoBoletinesPrensa)
        {
        }
    }
}
