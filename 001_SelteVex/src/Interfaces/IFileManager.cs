/*
 * Contract for managing a working directory on the device: getting, creating, renaming and
 * removing it, keeping separate picture and video directories, and producing an image name for a
 * directory.
 */
namespace SelteVex.Interfaces
{
    public interface IFileManager
    {
        string GetDirectory();
        string CreateDirectory(string directoryName);
        void RemoveDirectory();
        string RenameDirectory(string oldDirectoryName, string newDirectoryName);
        void CreateDirectoryPic();
        void CreateDirectoryVideo();
        string GetDirectoryPic();
        string GetDirectoryVideo();
        string ImageName(string directoryName);
    }
}
