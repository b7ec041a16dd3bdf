/*
 * Tests for the app's first page: with nothing stored it shows registration, and a newer active
 * ANDROID_APP_NUMBER_VERSION parameter on the server shows the update notice. The app version can
 * be set through SELTEVEX_APP_VERSION, and versions are compared part by part, not as decimals. A
 * server value that cannot be parsed leaves the loading page in place and records the
 * FormatException in App.Errors.
 */
using System.Linq;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>App.OnStart elige su página por lo guardado y la respuesta del servidor.</summary>
    public class InicioTests
    {
        [Fact]
        public void SinDatosGuardadosMuestraElRegistro()
        {
            using (var e = new Escenario())
            {
                e.Iniciar();
                Assert.IsType<SelteVex.View.RegistroPage>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void ConVersionDelServidorMayorPideActualizar()
        {
            using (var e = new Escenario())
            {
                e.Post("test/parametro", "{\"cd_Parametro\":\"ANDROID_APP_NUMBER_VERSION\",\"ds_Valor\":\"2.5\",\"ind_Activo\":true}");
                e.Iniciar();
                Assert.IsType<SelteVex.View.UpdateNoticePage>(e.App.CurrentPage);
                // "Actualizar" abre la tienda.
                e.Comandos("tap " + e.Numero("Actualizar"));
                // The tap is checked through the app's log, which records an OPEN entry instead of
                // opening a store.
                Assert.Contains(e.App.Log, l => l.StartsWith("OPEN "));
            }
        }

        [Fact]
        public void LasVersionesSeComparanParteAParte()
        {
            // A process-wide variable; the finally block clears it so later tests see the default
            // version again.
            System.Environment.SetEnvironmentVariable("SELTEVEX_APP_VERSION", "1.10");
            try
            {
                using (var e = new Escenario())
                {
                    // 1.10 es posterior a 1.9: no hay que actualizar; 1.10.1 sí lo es.
                    e.Post("test/parametro", "{\"cd_Parametro\":\"ANDROID_APP_NUMBER_VERSION\",\"ds_Valor\":\"1.9\",\"ind_Activo\":true}");
                    // Compared part by part, 1.10 is newer than 1.9 because 10 > 9 in the second
                    // part, although 1.10 < 1.9 as a decimal.
                    e.Iniciar();
                    Assert.IsType<SelteVex.View.RegistroPage>(e.App.CurrentPage);
                    e.Post("test/parametro", "{\"cd_Parametro\":\"ANDROID_APP_NUMBER_VERSION\",\"ds_Valor\":\"1.10.1\",\"ind_Activo\":true}");
                    // Starting again in the same scenario runs the start logic with the new
                    // parameter; 1.10.1 has an extra part and is newer.
                    e.Iniciar();
                    Assert.IsType<SelteVex.View.UpdateNoticePage>(e.App.CurrentPage);
                }
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("SELTEVEX_APP_VERSION", null);
            }
        }

        [Fact]
        public void UnaVersionIlegibleDelServidorDejaLaPaginaDeCarga()
        {
            using (var e = new Escenario())
            {
                // ValidateIfUserShouldUpdate relanza el error de formato: OnStart no elige página.
                e.Post("test/parametro", "{\"cd_Parametro\":\"ANDROID_APP_NUMBER_VERSION\",\"ds_Valor\":\"uno\",\"ind_Activo\":true}");
                e.Iniciar();
                // The page stays on MainPage because no other page was chosen.
                Assert.IsType<SelteVex.MainPage>(e.App.CurrentPage);
                Assert.Contains(e.App.Errors, x => x is System.FormatException);
            }
        }
    }
}
