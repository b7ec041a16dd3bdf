// Stand-in for Plugin.Permissions' CrossPermissions (not served here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Plugins;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new Permisos();

        /// <summary>
        /// The user's answer is SELTEVEX_PERMISSIONS (Granted, Denied or Unknown; default Granted),
        /// the same for every permission, read on every call.
        /// </summary>
        class Permisos : IPermissions
        {
            static PermissionStatus Estado()
            {
                var valor = Ajustes.Leer("SELTEVEX_PERMISSIONS", "Granted").Trim();
                if (Enum.TryParse(valor, true, out PermissionStatus estado) && Enum.IsDefined(typeof(PermissionStatus), estado))
                    return estado;
                throw new InvalidOperationException("SELTEVEX_PERMISSIONS debe ser Granted, Denied o Unknown: " + valor);
            }

            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Task.FromResult(Estado());
            }

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var estado = Estado();
                var resultados = new Dictionary<Permission, PermissionStatus>();
                foreach (var permiso in permissions)
                    resultados[permiso] = estado;
                return Task.FromResult(resultados);
            }

            /// <summary>As on Android: a rationale is due once the user has refused.</summary>
            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
            {
                return Task.FromResult(Estado() == PermissionStatus.Denied);
            }
        }
    }
}
