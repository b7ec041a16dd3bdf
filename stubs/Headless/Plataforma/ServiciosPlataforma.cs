// Stand-in for Xamarin.Forms' Android platform services (Forms.Init on a phone): the main thread is
// the host's loop, timers run on it in virtual time, and opening a URI prints OPEN <uri>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Plataforma
{
    internal sealed class ServiciosPlataforma : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        readonly BucleUI bucle;
        readonly Action<string> imprimir;
        readonly Assembly[] ensamblados;

        public ServiciosPlataforma(BucleUI bucle, Action<string> imprimir, IEnumerable<Assembly> ensambladosApp)
        {
            this.bucle = bucle;
            this.imprimir = imprimir;
            ensamblados = ensambladosApp.ToArray();
        }

        // The app was built for Android; its Android branches run here.
        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The main thread here is whichever thread last pumped the loop, not one fixed thread as
        /// with Android's main looper.
        /// </summary>
        public bool IsInvokeRequired => !bucle.EnHiloPrincipal;

        /// <summary>
        /// This is always Light, whatever the system setting, while on Android Forms reads the
        /// theme from the device's night-mode configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            bucle.Encolar(action);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            bucle.Programar(interval, callback);
        }

        public Ticker CreateTicker()
        {
            return new TickerHeadless();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Concat(ensamblados).Distinct().ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }

        // Android's sizes in scaled pixels.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var respuesta = await Http.GetAsync(uri, cancellationToken);
            respuesta.EnsureSuccessStatusCode();
            return await respuesta.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AlmacenAislado();
        }

        public void OpenUriAction(Uri uri)
        {
            // This only prints the URI, while on Android Forms opens it with an ACTION_VIEW
            // intent.
            imprimir("OPEN " + uri);
        }

        public void QuitApplication()
        {
            imprimir("QUIT");
        }

        // Nothing is drawn: native views take no room.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }
}
