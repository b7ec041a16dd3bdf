// Stand-in for SelteVex.Droid.FirebaseIIDService (IFirebaseIIDService). Push registration is a
// sign-in-like service not part of this build: the token is a new random identifier on each
// refresh, kept where the app keeps the push token.
using System;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;

namespace SelteVex.Headless.Servicios
{
    public class FirebaseIIDService : IFirebaseIIDService
    {
        public void RefrescarTokenPushNotification()
        {
            var token = Guid.NewGuid().ToString("N");
            App.TokenHubNotification = token;
            new DataBaseService().InsertTokenHub(new TokenHub { token = token });
        }
    }
}
