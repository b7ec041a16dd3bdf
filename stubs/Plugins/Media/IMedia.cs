// Stand-in for Plugin.Media's IMedia (not served here): the members the app's media commands use.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<bool> Initialize();

        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        bool IsTakeVideoSupported { get; }

        bool IsPickVideoSupported { get; }

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);

        Task<MediaFile> PickVideoAsync();
    }
}
