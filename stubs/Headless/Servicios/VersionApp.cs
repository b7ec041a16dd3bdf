// Stand-in for SelteVex.Droid.VersionApp (IVersionApp): the installed version name is
// SELTEVEX_APP_VERSION (default 1.0); the store's is SELTEVEX_STORE_VERSION (unset by default).
using System.Threading.Tasks;
using SelteVex.Interfaces;

namespace SelteVex.Headless.Servicios
{
    public class VersionApp : IVersionApp
    {
        public string GetVersion()
        {
            return Ajustes.VersionApp;
        }

        /// <summary>True only when the store's version is known and greater than the installed one.</summary>
        public Task<bool> CompareVersion()
        {
            var tienda = Ajustes.Numero(Ajustes.VersionTienda);
            var instalada = Ajustes.Numero(Ajustes.VersionApp);
            return Task.FromResult(tienda != null && instalada != null && tienda > instalada);
        }
    }
}
