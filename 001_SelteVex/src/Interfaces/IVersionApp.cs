/*
 * Contract for getting the app version string and comparing versions asynchronously.
 */
using System.Threading.Tasks;

namespace SelteVex.Interfaces
{
    public interface IVersionApp
    {
        Task<bool> CompareVersion();
        string GetVersion();
    }
}
