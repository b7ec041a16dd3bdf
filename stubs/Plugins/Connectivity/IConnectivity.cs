// Stand-in for Plugin.Connectivity's IConnectivity (not served here): only the members this app calls.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}
