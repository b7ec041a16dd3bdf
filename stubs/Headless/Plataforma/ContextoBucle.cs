// Stand-in for the SynchronizationContext that Android gives its main thread: posts go to the host's
// loop, and the app's async void operations are counted so the loop knows when the app is idle.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace SelteVex.Headless.Plataforma
{
    internal sealed class ContextoBucle : SynchronizationContext
    {
        readonly BucleUI bucle;

        public ContextoBucle(BucleUI bucle)
        {
            this.bucle = bucle;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            bucle.Encolar(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (bucle.BombeandoAqui)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var hecho = new ManualResetEventSlim())
            {
                bucle.Encolar(() =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    finally { hecho.Set(); }
                });
                hecho.Wait();
            }
            error?.Throw();
        }

        public override void OperationStarted()
        {
            bucle.OperacionIniciada();
        }

        public override void OperationCompleted()
        {
            bucle.OperacionTerminada();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
