// Stand-in for the Android ISystemResourcesProvider that Forms.Init registers: Application reads the
// system styles from it; the text renderer has none.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Plataforma
{
    internal sealed class RecursosSistema : ISystemResourcesProvider
    {
        readonly ResourceDictionary recursos = new ResourceDictionary();

        public IResourceDictionary GetSystemResources()
        {
            return recursos;
        }
    }
}
