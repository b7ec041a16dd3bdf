// Stand-in for Plugin.FilePicker's CrossFilePicker (not served here): only the members this app calls.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Plugins;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new SelectorArchivos();

        /// <summary>
        /// The user picks the file SELTEVEX_PICK_FILE names; without it, the first file (by name)
        /// of the SELTEVEX_MEDIA folder. Nothing to pick is a cancel: null, as the real picker gives.
        /// </summary>
        class SelectorArchivos : IFilePicker
        {
            public Task<FileData> PickFile()
            {
                var ruta = Ajustes.Leer("SELTEVEX_PICK_FILE", "");
                if (ruta == "")
                    ruta = Ajustes.ArchivosMedios().FirstOrDefault();

                if (string.IsNullOrEmpty(ruta) || !File.Exists(ruta))
                    return Task.FromResult<FileData>(null);

                return Task.FromResult(new FileData(Path.GetFileName(ruta), File.ReadAllBytes(ruta)));
            }
        }
    }
}
