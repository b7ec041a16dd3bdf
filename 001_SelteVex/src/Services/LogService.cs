/*
 * Writes log messages to a text file in a "VerLog" folder under the app's external storage
 * directory, and checks and requests storage permission. LogData needs write access to that
 * location. SwPermisoAlmacenamiento asks for storage permission and shows any alerts through the
 * current main page. Both methods return false instead of throwing when an exception occurs.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace SelteVex.Services
{
    public class LogService
    {
        /// <summary>
        /// Holds the path of the last log file written successfully. It is set only after the write
        /// succeeds.
        /// </summary>
        private static string strFileName;
        public static string strFileMiniLog;
        static string strDireMiniLog;
        public LogService() { }
        //metodo guarda version log
        public static bool LogData(string MensajeLog)
        {
            try
            {
                var folder_path = Path.Combine(App.ExternalStorageDirectory, "VerLog");
                var fileName = Path.Combine(folder_path, "Mitevik.txt");


                //Crear directorio
                if (!Directory.Exists(folder_path))
                {
                    // The folder must exist before either file call below, or the write would
                    // throw and LogData would return false.
                    Directory.CreateDirectory(folder_path);
                }

                //Valida si el archivo existe
                if (!File.Exists(fileName))
                {
                    // Each message is followed by two newlines, so entries in the file are
                    // separated by a blank line.
                    File.WriteAllText(fileName, MensajeLog + Environment.NewLine + Environment.NewLine);
                }
                else
                {//Si existe Adiciona
                    File.AppendAllText(fileName, MensajeLog + Environment.NewLine + Environment.NewLine);
                }
                strFileName = fileName;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //Valida permisos de Storage
        public static async Task<bool> SwPermisoAlmacenamiento()
        {
            try
            {
                bool resp = false;
                // If status is not Granted, the user is asked for permission; the status is
                // replaced only when the result dictionary holds the Storage key.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        await Application.Current.MainPage.DisplayAlert("Información", "Debe otorgar permisos de almacenamiento para poder continuar.", "OK");
                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);

                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Permission.Storage))
                        status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {
                    resp = true;
                }
                else if (status != PermissionStatus.Unknown)
                {
                    resp = false;
                    await Application.Current.MainPage.DisplayAlert("Información", "No se puede continuar, inténtelo de nuevo.", "OK");
                }

                return resp;
            }
            catch (Exception)
            {
                return false;
            }
        }

        
    }
}
