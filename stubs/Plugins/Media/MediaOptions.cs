// Stand-in for Plugin.Media's option classes and enums (not served here): the settings the app's
// media commands pass. Sizes and qualities are kept, not applied: the files come as they are.
using System;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear,
        Front
    }

    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }

    /// <summary>Where a taken photo or video is stored: a folder under the app's storage and a file name.</summary>
    public class StoreMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public bool SaveToAlbum { get; set; }

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
        public TimeSpan DesiredLength { get; set; } = TimeSpan.FromMinutes(10);

        public VideoQuality Quality { get; set; } = VideoQuality.High;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public int CompressionQuality { get; set; } = 100;
    }
}
