// Stand-in for Plugin.Permissions' Permission enum (not served here): only the members this app calls.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location,
        Storage
    }
}
