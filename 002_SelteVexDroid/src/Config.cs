/*
 * Supplies shared code, through IConfig, with the SQLite database folder and the Android SQLite
 * platform. Both properties are created on first read and then cached in their fields for later
 * reads.
 */
using System;
using SelteVex.Droid;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using SelteVex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SelteVex.Droid.Config))]
namespace SelteVex.Droid
{
    public class Config : IConfig
    {

        private string directoryDB;

        private ISQLitePlatform platform;

        public string DirectoryDB
        {
            get
            {
                if (string.IsNullOrEmpty(directoryDB))
                {
                    // On Xamarin.Android MyDocuments resolves to the app's private home folder.
                    directoryDB = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                }
                return directoryDB;
            }
        }

        public ISQLitePlatform Platform
        {
            get
            {
                if (platform == null)
                {
                    platform = new SQLitePlatformAndroid();
                }
                return platform;
            }
        }
    }
}
