/*
 * Wraps a file path plus optional bytes and coordinates; each Get property derives its value from
 * FilePath at read time instead of caching it.
 */
using System;
using System.IO;

namespace SelteVex.Model
{
    public class FileModel
    {
        public string FilePath { get; set; }
        public byte[] DataArray { get; set; }
        public string Sw { get; set; }
        public double Latitud { get; set; }
        public double Longitud { get; set; }

        /// <summary>
        /// Example: FilePath /data/foto.jpg gives /data here, foto.jpg from GetFileName, foto from
        /// GetName and .jpg, dot included, from GetExtension.
        /// </summary>
        public string GetDirectoryName
        {
            get
            {
                return Path.GetDirectoryName(FilePath);
            }
        }

        public string GetFileName
        {
            get
            {
                return Path.GetFileName(FilePath);
            }
        }

        public string GetName
        {
            get
            {
                return Path.GetFileNameWithoutExtension(FilePath);
            }
        }

        public string GetExtension
        {
            get
            {
                return Path.GetExtension(FilePath);
            }
        }

        /// <summary>
        /// Reads the whole file from disk on each access and is independent of DataArray; a missing
        /// file makes File.ReadAllBytes throw.
        /// </summary>
        public byte[] GetDataArray
        {
            get
            {
                return File.ReadAllBytes(FilePath);
            }
        }

        /// <summary>
        /// Also rereads the file every time, so each access costs a full disk read plus the Base64
        /// encoding.
        /// </summary>
        public string GetToBase64String
        {
            get
            {
                return Convert.ToBase64String(File.ReadAllBytes(FilePath));
            }
        }
    }
}
