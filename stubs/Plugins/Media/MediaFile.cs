// Stand-in for Plugin.Media's MediaFile (not served here): the members the app's media commands use.
using System;
using System.IO;

namespace Plugin.Media.Abstractions
{
    /// <summary>A taken or picked photo or video, as a file on disk.</summary>
    public sealed class MediaFile : IDisposable
    {
        bool eliminado;

        internal MediaFile(string path, string albumPath)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        /// <summary>The file in the app's storage (taken) or in the gallery (picked).</summary>
        public string Path { get; }

        /// <summary>The copy in the public album; null when not saved there.</summary>
        public string AlbumPath { get; }

        public Stream GetStream()
        {
            if (eliminado)
                throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
            eliminado = true;
        }
    }
}
