namespace SelteVex.Interfaces
{
    public interface IConfig
    {
        string DirectoryDB { get; }
    }
}
