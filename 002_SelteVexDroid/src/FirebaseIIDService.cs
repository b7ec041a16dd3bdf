// Stand-in for Firebase push registration (no push service here): a random installation token.
using System;
using SelteVex.Droid;
using SelteVex.Interfaces;
using SelteVex.Model;

[assembly: Xamarin.Forms.Dependency(typeof(FirebaseIIDService))]
namespace SelteVex.Droid
{
    /// <summary>
    /// Push registration. Firebase is a sign-in/push service that is not part of this build, so the
    /// token is a plain installation token: a new random identifier on each refresh, stored like the
    /// push token would be.
    /// </summary>
    public class FirebaseIIDService : IFirebaseIIDService
    {
        public void RefrescarTokenPushNotification()
        {
            var token = Guid.NewGuid().ToString("N");
            App.TokenHubNotification = token;
            new SelteVex.Services.DataBaseService().InsertTokenHub(new TokenHub { token = token });
        }
    }
}
