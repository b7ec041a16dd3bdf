// Stand-in for Plugin.Permissions' PermissionStatus enum (not served here): only the members this app calls.
namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }
}
