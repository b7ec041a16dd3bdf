// Stand-in for Stormlion.PhotoBrowser's Photo (not served here): only the members this app calls.
namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string URL { get; set; }
    }
}
