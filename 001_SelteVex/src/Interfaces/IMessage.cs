/*
 * Contract for showing a text message to the user as a long or short alert.
 */
namespace SelteVex.Interfaces
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
