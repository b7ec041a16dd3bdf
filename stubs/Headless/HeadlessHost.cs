// Stand-in for the Android host of the app (MainActivity with Forms.Init and LoadApplication): it
// installs the headless platform, starts the app on the host's loop and drives it through the text
// renderer's commands. Tests use it as a library; Program.Main reads the commands from stdin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rg.Plugins.Popup.Services;
using SelteVex.Headless.Pantalla;
using SelteVex.Headless.Plataforma;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless
{
    public sealed partial class HeadlessHost : IDisposable
    {
        readonly object candadoLog = new object();
        readonly List<string> log = new List<string>();
        readonly List<Exception> errores = new List<Exception>();
        readonly TextWriter salida;
        readonly BucleUI bucle;
        readonly Renderizador renderizador;
        bool cerrado;

        HeadlessHost(TextWriter output)
        {
            salida = output;
            bucle = new BucleUI(Fallo, Imprimir);
            renderizador = new Renderizador(this);
        }

        /// <summary>The host started last (Forms' statics belong to it).</summary>
        public static HeadlessHost Current { get; private set; }

        /// <summary>The running app (null if its constructor failed).</summary>
        public Application Application { get; private set; }

        /// <summary>How long the loop waits for outstanding work (HTTP...) before it reports a hang.</summary>
        public TimeSpan HangTimeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>At most this many Device.StartTimer runs per command (a timer that never stops cannot hang).</summary>
        public int MaxTimerRunsPerCommand { get; set; } = 1000;

        /// <summary>Lines the platform printed: TOAST, OPEN, ALERT, ACTIONSHEET, PROMPT, ERROR, HANG, TIMERS, EXIT, QUIT.</summary>
        public IReadOnlyList<string> Log
        {
            get { lock (candadoLog) return log.ToArray(); }
        }

        /// <summary>Exceptions the app let escape to the loop (a phone would crash on them).</summary>
        public IReadOnlyList<Exception> Errors
        {
            get { lock (candadoLog) return errores.ToArray(); }
        }

        /// <summary>The virtual clock of Device.StartTimer.</summary>
        public TimeSpan VirtualTime => bucle.Reloj;

        /// <summary>The page printed now below any alert: top Rg popup, else top modal page, else the current page of the navigation.</summary>
        public Page CurrentPage => renderizador.PaginaActual();

        /// <summary>True while an alert, action sheet or prompt is open.</summary>
        public bool AlertOpen => renderizador.DialogosAbiertos() > 0;

        /// <summary>
        /// Starts an application on the headless platform: Forms' platform services, device info and
        /// system resources, then <paramref name="registerServices"/> (the platform's
        /// DependencyService implementations), then <paramref name="createApp"/> and SendStart on
        /// the loop, which runs until the app is idle.
        /// </summary>
        public static HeadlessHost Start(Func<Application> createApp, TextWriter output = null, Action registerServices = null, IEnumerable<Assembly> appAssemblies = null)
        {
            if (createApp == null)
                throw new ArgumentNullException(nameof(createApp));
            Current?.Dispose();
            var host = new HeadlessHost(output);
            Current = host;

            Device.PlatformServices = new ServiciosPlataforma(host.bucle, host.Imprimir, appAssemblies ?? Enumerable.Empty<Assembly>());
            Device.Info = new InfoDispositivo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Device.SetFlags(new string[0]);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            registerServices?.Invoke();
            host.renderizador.Suscribir();

            Exception fallo = null;
            host.bucle.Encolar(() =>
            {
                try
                {
                    host.Application = createApp();
                }
                catch (Exception ex)
                {
                    fallo = ex;
                    throw;
                }
                host.Application.SendStart();
            });
            host.RunUntilIdle();
            if (fallo != null)
                throw new InvalidOperationException("The app could not be created: " + fallo.Message, fallo);
            return host;
        }

        /// <summary>The screen on top as text (see the design's "The text renderer").</summary>
        public string Screen()
        {
            return renderizador.Pintar();
        }

        /// <summary>
        /// Runs one renderer command (tap N, type N text, pick N i, toggle N, date N yyyy-MM-dd,
        /// item N i, refresh N, go N url, back, ok, cancel, action i, show), runs posted work until
        /// the app is idle, and returns the screen. Numbers are those of the screen as it is now
        /// (the last one returned). A command that does not fit the screen throws ArgumentException.
        /// </summary>
        public string Command(string line)
        {
            NoCerrado();
            renderizador.Pintar();
            var trabajo = renderizador.Preparar(line);
            if (trabajo != null)
                bucle.Encolar(trabajo);
            RunUntilIdle();
            return Screen();
        }

        /// <summary>Runs posted work (and due virtual timers) until the app is idle.</summary>
        public void RunUntilIdle()
        {
            NoCerrado();
            bucle.Bombear(renderizador.DialogosAbiertos, renderizador.AlVaciarse, HangTimeout, MaxTimerRunsPerCommand);
        }

        /// <summary>Runs an action on the host's loop, as the main thread would, then until idle.</summary>
        public void Invoke(Action action)
        {
            NoCerrado();
            bucle.Encolar(action);
            RunUntilIdle();
        }

        /// <summary>The element numbered [number] on the screen last printed.</summary>
        public Element Numbered(int number)
        {
            var numerados = renderizador.Numerados;
            if (number < 1 || number > numerados.Count)
                throw new ArgumentOutOfRangeException(nameof(number), $"there is no element [{number}] on the screen");
            return numerados[number - 1];
        }

        /// <summary>The first element of type T (matching <paramref name="match"/>) on the current page, list items and toolbar items included.</summary>
        public T Find<T>(Func<T, bool> match = null) where T : class
        {
            return FindAll(match).FirstOrDefault();
        }

        /// <summary>Every element of type T (matching <paramref name="match"/>) on the current page.</summary>
        public IReadOnlyList<T> FindAll<T>(Func<T, bool> match = null) where T : class
        {
            return renderizador.Elementos().OfType<T>().Where(e => match == null || match(e)).ToList();
        }

        /// <summary>Leaves the platform: alerts unsubscribed, popups closed.</summary>
        public void Dispose()
        {
            if (cerrado)
                return;
            cerrado = true;
            renderizador.Desuscribir();
            try
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
            }
            catch (Exception ex)
            {
                Fallo(ex);
            }
            if (Current == this)
                Current = null;
        }

        void NoCerrado()
        {
            if (cerrado)
                throw new ObjectDisposedException(nameof(HeadlessHost));
        }

        internal void Imprimir(string linea)
        {
            lock (candadoLog)
            {
                log.Add(linea);
                if (salida != null)
                {
                    salida.WriteLine(linea);
                    salida.Flush();
                }
            }
        }

        internal void Fallo(Exception ex)
        {
            if (ex is TargetInvocationException tie && tie.InnerException != null)
                ex = tie.InnerException;
            lock (candadoLog)
                errores.Add(ex);
            var donde = ex.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            Imprimir($"ERROR {ex.GetType().Name}: {ex.Message}" + (donde != null ? " (" + donde + ")" : ""));
        }
    }
}
