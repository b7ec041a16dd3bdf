// Stand-in for Plugin.FilePicker's FileData (not served here): only the members this app calls.
namespace Plugin.FilePicker.Abstractions
{
    /// <summary>A picked file: its name and its bytes.</summary>
    public class FileData
    {
        internal FileData(string fileName, byte[] dataArray)
        {
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FileName { get; }

        public byte[] DataArray { get; }
    }
}
