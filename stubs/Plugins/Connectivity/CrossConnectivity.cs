// Stand-in for Plugin.Connectivity's CrossConnectivity (not served here): only the members this app calls.
using System;
using Plugin.Connectivity.Abstractions;
using Plugins;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Conectividad();

        /// <summary>SELTEVEX_CONNECTED: "true"/"1" (default) or "false"/"0"; read on every call.</summary>
        class Conectividad : IConnectivity
        {
            public bool IsConnected
            {
                get
                {
                    var valor = Ajustes.Leer("SELTEVEX_CONNECTED", "true").Trim();
                    if (valor == "1") return true;
                    if (valor == "0") return false;
                    if (bool.TryParse(valor, out var conectado)) return conectado;
                    throw new InvalidOperationException("SELTEVEX_CONNECTED debe ser true o false: " + valor);
                }
            }
        }
    }
}
