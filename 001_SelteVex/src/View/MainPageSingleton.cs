namespace SelteVex.View
{
    /// <summary>
    /// Guarda las páginas de noticias abiertas para no abrirlas dos veces.
    /// </summary>
    public class MainPageSingleton
    {
        private static MainPageSingleton instance;

        public static MainPageSingleton GetInstance()
        {
            if (instance == null)
            {
                instance = new MainPageSingleton();
            }
            return instance;
        }

        public InboxPage _InboxPage { get; set; }
        public OtrasNoticiasPage _OtrasNoticiasPage { get; set; }
        public BoletinesPrensaPage _BoletinesPrensaPage { get; set; }
    }
}
