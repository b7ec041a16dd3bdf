// Stand-in for Plugin.FilePicker's IFilePicker (not served here): only the members this app calls.
using System.Threading.Tasks;

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}
