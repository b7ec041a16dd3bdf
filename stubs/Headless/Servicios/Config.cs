// Stand-in for SelteVex.Droid.Config (IConfig): the app's database folder is the host's data folder
// (SELTEVEX_DATA, default ./data), created if missing.
using System.IO;
using SelteVex.Interfaces;

namespace SelteVex.Headless.Servicios
{
    public class Config : IConfig
    {
        public string DirectoryDB
        {
            get
            {
                var carpeta = Ajustes.Datos;
                Directory.CreateDirectory(carpeta);
                return carpeta;
            }
        }
    }
}
