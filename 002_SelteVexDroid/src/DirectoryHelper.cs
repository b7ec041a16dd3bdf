/*
 * Manages folders under the app's documents path for shared code through IFileManager: creating,
 * renaming and clearing named folders, resetting fixed Pic and Vid folders, and returning a file
 * found in a folder. Paths are built from documentBasePath or from a fresh lookup of the same
 * special folder. Folder creation errors are caught, while deletes and moves let their exceptions
 * reach the caller.
 */
using System;
using System.IO;
using SelteVex.Droid;
using SelteVex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SelteVex.Droid.DirectoryHelper))]
namespace SelteVex.Droid
{
    public class DirectoryHelper : IFileManager
    {
        /// <summary>
        /// Resolved once per instance; the base for CreateDirectory, RemoveDirectory,
        /// RenameDirectory and the Pic and Vid creators.
        /// </summary>
        public string documentBasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        public string GetDirectory()
        {
            // Returns the path of a fixed file named zip.zip in the documents folder, not a
            // directory; nothing is created.
            var nombreCompleto = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)) + "/zip.zip";

            return nombreCompleto;
        }

        public string CreateDirectory(string directoryName)
        {
            // Example: "fotos" gives documentBasePath/fotos. An existing folder is returned as is;
            // a failed creation returns an empty string instead of throwing.
            var directory = Path.Combine(documentBasePath, directoryName);
            
            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                   
                    directory = string.Empty;
                }
            }
            return directory;
        }

        public void RemoveDirectory()
        {
            
            DirectoryInfo root = new DirectoryInfo(documentBasePath);
            // Deletes every subfolder with all its contents; files lying directly in the documents
            // folder stay.
            foreach (DirectoryInfo di in root.GetDirectories())
            {
                di.Delete(true);
            }
        }

        public string RenameDirectory(string oldDirectoryName, string newDirectoryName)
        {
            var InitialDirectory = Path.Combine(documentBasePath, oldDirectoryName);
            var newDirectory = Path.Combine(documentBasePath, newDirectoryName);
            // With the old folder missing nothing moves, yet the new path is still returned.
            // Directory.Move throws when the destination already exists.
            if (Directory.Exists(InitialDirectory))
            {
                Directory.Move(InitialDirectory, newDirectory);
            }
            return newDirectory;
        }

        /// <summary>
        /// Ends with an empty Pic folder: an existing one is deleted with all its contents and then
        /// created again. A creation failure is caught and dropped, a delete failure is not.
        /// </summary>
        public void CreateDirectoryPic()
        {
            var dirPIC = documentBasePath + "/Pic/";
            if (Directory.Exists(dirPIC))
            {
                //eliminando el directorio si es que ya existe
                Directory.Delete(dirPIC, true);
                //Creamos el directorio limpio
                try
                {
                    Directory.CreateDirectory(dirPIC);
                }
                catch (Exception e)
                {
                    var x = e.Message;
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(dirPIC);
                }
                catch (Exception e)
                {
                    var x = e.Message;
                }
            }
        }

        /// <summary>
        /// Same reset as CreateDirectoryPic, for the Vid folder.
        /// </summary>
        public void CreateDirectoryVideo()
        {
            var dirVid = documentBasePath + "/Vid/";
            if (Directory.Exists(dirVid))
            {
                //eliminando el directorio si es que ya existe
                Directory.Delete(dirVid, true);
                //Creamos el directorio limpio
                try
                {
                    Directory.CreateDirectory(dirVid);
                }
                catch (Exception e)
                {
                    var x = e.Message;
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(dirVid);
                }
                catch (Exception e)
                {
                    var x = e.Message;
                }
            }
        }

        public String GetDirectoryPic()
        {
            // Returns the path without a trailing slash and without checking that the folder
            // exists.
            var nombreCompleto = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Pic";

            return nombreCompleto;
        }

        public String GetDirectoryVideo()
        {
            var nombreCompleto = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Vid";

            return nombreCompleto;
        }

        /// <summary>
        /// Returns the last path from Directory.GetFiles, whose order the framework does not
        /// guarantee, so with several files any one may come back. The result is empty when the
        /// folder is missing or empty; on an exception it is an error text holding whether the
        /// folder existed and the message, not a path.
        /// </summary>
        public string ImageName(string directoryName)
        {
            var existe = false;           
            string strImagenName = string.Empty;
            try
            {
                //Pasamos el directorio a la variable para hacer su existe
                existe = Directory.Exists(directoryName);
                if (existe)
                {
                    string[] nombres = System.IO.Directory.GetFiles(directoryName);

                    foreach (var nombre in nombres)
                    {
                        strImagenName = nombre;
                    }
                }
                return strImagenName;
            }
            catch (Exception e)
            {
                //Mostramos el resultado
                strImagenName = "Se explotó, el directorio existe: " + existe.ToString() + e.Message;
                return strImagenName;
            }
        }
    }
}
