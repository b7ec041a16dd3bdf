// Stand-in for the phone's per-app storage (IsolatedStorage), where Xamarin.Forms caches downloaded
// images: a folder "cache" in the data folder.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Plataforma
{
    sealed class AlmacenAislado : IIsolatedStorageFile
    {
        string Ruta(string nombre) => Path.Combine(Ajustes.Datos, "cache", nombre);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Ruta(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Ruta(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Ruta(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Ruta(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            // Missing parent folders are created before opening, so a nested path opens here where
            // isolated storage throws DirectoryNotFoundException.
            Directory.CreateDirectory(Path.GetDirectoryName(Ruta(path)));
            return Task.FromResult<Stream>(new FileStream(Ruta(path), mode, access, share));
        }
    }
}
