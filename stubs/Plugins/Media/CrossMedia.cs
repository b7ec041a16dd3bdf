// Stand-in for Plugin.Media's CrossMedia (not served here): the members the app's media commands use.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugins;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Medios();

        /// <summary>
        /// The SELTEVEX_MEDIA folder (default ./media) plays both camera and gallery: each take or
        /// pick gets its next photo (.jpg/.jpeg/.png) or video (.mp4/.3gp/.mov) by name, starting
        /// over after the last; none there is a cancel (null). A taken file is copied, as the
        /// camera would write it, to SELTEVEX_DATA/Pictures or Movies/[Directory]/[Name]; a picked
        /// one is handed over where it is.
        /// </summary>
        class Medios : IMedia
        {
            readonly object candado = new object();
            int siguienteFoto;
            int siguienteVideo;

            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public bool IsCameraAvailable => Directory.Exists(Ajustes.CarpetaMedios);

            public bool IsTakePhotoSupported => Ajustes.ArchivosMedios(Ajustes.ExtensionesFoto).Length > 0;

            public bool IsPickPhotoSupported => IsTakePhotoSupported;

            public bool IsTakeVideoSupported => Ajustes.ArchivosMedios(Ajustes.ExtensionesVideo).Length > 0;

            public bool IsPickVideoSupported => IsTakeVideoSupported;

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                return Task.FromResult(Tomar(Siguiente(Ajustes.ExtensionesFoto, ref siguienteFoto), "Pictures", options));
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                return Task.FromResult(Elegir(Siguiente(Ajustes.ExtensionesFoto, ref siguienteFoto)));
            }

            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
            {
                return Task.FromResult(Tomar(Siguiente(Ajustes.ExtensionesVideo, ref siguienteVideo), "Movies", options));
            }

            public Task<MediaFile> PickVideoAsync()
            {
                return Task.FromResult(Elegir(Siguiente(Ajustes.ExtensionesVideo, ref siguienteVideo)));
            }

            string Siguiente(string[] extensiones, ref int indice)
            {
                var archivos = Ajustes.ArchivosMedios(extensiones);
                if (archivos.Length == 0)
                    return null;
                lock (candado)
                {
                    var archivo = archivos[indice % archivos.Length];
                    indice = (indice + 1) % archivos.Length;
                    return archivo;
                }
            }

            static MediaFile Elegir(string origen)
            {
                return origen == null ? null : new MediaFile(origen, origen);
            }

            static MediaFile Tomar(string origen, string carpetaTipo, StoreCameraMediaOptions options)
            {
                if (origen == null)
                    return null;
                if (options == null)
                    throw new ArgumentNullException(nameof(options));

                var carpeta = Path.Combine(Ajustes.CarpetaDatos, carpetaTipo, options.Directory ?? "");
                Directory.CreateDirectory(carpeta);

                var nombre = string.IsNullOrEmpty(options.Name) ? Path.GetFileName(origen) : options.Name;
                if (!Path.HasExtension(nombre))
                    nombre += Path.GetExtension(origen);

                // As the camera does, an existing name gets _1, _2, ... rather than being overwritten.
                var destino = Path.Combine(carpeta, nombre);
                for (int n = 1; File.Exists(destino); n++)
                    destino = Path.Combine(carpeta, Path.GetFileNameWithoutExtension(nombre) + "_" + n + Path.GetExtension(nombre));

                File.Copy(origen, destino);
                return new MediaFile(destino, options.SaveToAlbum ? destino : null);
            }
        }
    }
}
