// Stand-in for the Android main thread (its Looper and Handler): one queue of work run on the thread
// that pumps it, timers in virtual time, and the count of the app's async void operations.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SelteVex.Headless.Plataforma
{
    /// <summary>
    /// The host's main loop. Work posted from any thread waits in the queue and runs only while a
    /// caller pumps (<see cref="Bombear"/>), on that caller's thread, with <see cref="Contexto"/> as
    /// its SynchronizationContext, so the app's awaits come back here. Device.StartTimer callbacks
    /// run in virtual time: when nothing else is left, the clock jumps to the next due timer.
    /// </summary>
    internal sealed class BucleUI
    {
        sealed class Temporizador
        {
            public TimeSpan Vence;
            public long Orden;
            public TimeSpan Intervalo;
            public Func<bool> Accion;
        }

        readonly object candado = new object();
        readonly Queue<Action> cola = new Queue<Action>();
        readonly List<Temporizador> temporizadores = new List<Temporizador>();
        readonly Action<Exception> alFallar;
        readonly Action<string> alAvisar;
        long orden;
        int operaciones;
        int operacionesIgnoradas;
        volatile int hiloId = -1;
        volatile bool bombeando;

        public BucleUI(Action<Exception> alFallar, Action<string> alAvisar)
        {
            this.alFallar = alFallar;
            this.alAvisar = alAvisar;
            Contexto = new ContextoBucle(this);
            hiloId = Thread.CurrentThread.ManagedThreadId;
        }

        public ContextoBucle Contexto { get; }

        /// <summary>The virtual clock of the timers (starts at zero).</summary>
        public TimeSpan Reloj { get; private set; }

        /// <summary>True on the thread that pumps (or last pumped) the loop.</summary>
        public bool EnHiloPrincipal => Thread.CurrentThread.ManagedThreadId == hiloId;

        internal bool BombeandoAqui => bombeando && EnHiloPrincipal;

        /// <summary>Async void operations of the app started and not finished yet.</summary>
        public int OperacionesPendientes => Volatile.Read(ref operaciones);

        public int TemporizadoresPendientes
        {
            get { lock (candado) return temporizadores.Count; }
        }

        public void Encolar(Action trabajo)
        {
            if (trabajo == null)
                throw new ArgumentNullException(nameof(trabajo));
            lock (candado)
            {
                cola.Enqueue(trabajo);
                Monitor.PulseAll(candado);
            }
        }

        public void Programar(TimeSpan intervalo, Func<bool> accion)
        {
            if (accion == null)
                throw new ArgumentNullException(nameof(accion));
            if (intervalo < TimeSpan.Zero)
                intervalo = TimeSpan.Zero;
            lock (candado)
            {
                temporizadores.Add(new Temporizador { Vence = Reloj + intervalo, Orden = orden++, Intervalo = intervalo, Accion = accion });
                Monitor.PulseAll(candado);
            }
        }

        internal void OperacionIniciada()
        {
            Interlocked.Increment(ref operaciones);
        }

        internal void OperacionTerminada()
        {
            Interlocked.Decrement(ref operaciones);
            lock (candado)
                Monitor.PulseAll(candado);
        }

        /// <summary>
        /// Runs posted work until the app is idle: the queue is empty, no async void operation is
        /// outstanding beyond <paramref name="esperandoUsuario"/> (those wait for an open alert),
        /// and no timer is left (or <paramref name="maxTemporizadores"/> timer runs were made).
        /// <paramref name="alVaciarse"/> runs each time the queue empties (the renderer's turn to
        /// show pages). While operations are outstanding it blocks for the next posted work (real
        /// I/O); after <paramref name="esperaMaxima"/> without any it reports a hang and stops
        /// waiting for those operations.
        /// </summary>
        public void Bombear(Func<int> esperandoUsuario, Action alVaciarse, TimeSpan esperaMaxima, int maxTemporizadores)
        {
            var contextoAnterior = SynchronizationContext.Current;
            var bombeandoAntes = bombeando;
            hiloId = Thread.CurrentThread.ManagedThreadId;
            bombeando = true;
            SynchronizationContext.SetSynchronizationContext(Contexto);
            int corridas = 0;
            try
            {
                while (true)
                {
                    Action trabajo = null;
                    lock (candado)
                    {
                        if (cola.Count > 0)
                            trabajo = cola.Dequeue();
                    }
                    if (trabajo != null)
                    {
                        Ejecutar(trabajo);
                        continue;
                    }

                    Ejecutar(alVaciarse);
                    lock (candado)
                    {
                        if (cola.Count > 0)
                            continue;

                        int pendientes = Volatile.Read(ref operaciones);
                        if (pendientes < operacionesIgnoradas)
                            operacionesIgnoradas = pendientes;
                        int esperan = esperandoUsuario();
                        if (pendientes - operacionesIgnoradas > esperan)
                        {
                            if (!Monitor.Wait(candado, esperaMaxima) && cola.Count == 0 && Volatile.Read(ref operaciones) == pendientes)
                            {
                                operacionesIgnoradas = pendientes - esperan;
                                alAvisar($"HANG nothing arrived in {esperaMaxima.TotalSeconds:0} s while {pendientes - esperan} async operation(s) were pending; no longer waiting for them");
                            }
                            continue;
                        }
                    }

                    Temporizador siguiente = null;
                    lock (candado)
                    {
                        foreach (var t in temporizadores)
                        {
                            if (siguiente == null || t.Vence < siguiente.Vence || (t.Vence == siguiente.Vence && t.Orden < siguiente.Orden))
                                siguiente = t;
                        }
                        if (siguiente == null)
                            break;
                        if (corridas >= maxTemporizadores)
                        {
                            alAvisar($"TIMERS stopped after {corridas} timer runs in one command; {temporizadores.Count} timer(s) left for later");
                            break;
                        }
                        temporizadores.Remove(siguiente);
                        if (siguiente.Vence > Reloj)
                            Reloj = siguiente.Vence;
                    }
                    corridas++;
                    var t2 = siguiente;
                    Ejecutar(() =>
                    {
                        if (t2.Accion())
                            Programar(t2.Intervalo, t2.Accion);
                    });
                }
            }
            finally
            {
                bombeando = bombeandoAntes;
                SynchronizationContext.SetSynchronizationContext(contextoAnterior);
            }
        }

        void Ejecutar(Action trabajo)
        {
            try
            {
                trabajo();
            }
            catch (Exception ex)
            {
                alFallar(ex);
            }
        }
    }
}
