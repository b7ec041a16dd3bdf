/*
 * Contract for refreshing the push notification token.
 */
namespace SelteVex.Interfaces
{
    public interface IFirebaseIIDService
    {
        void RefrescarTokenPushNotification();
    }
}
