/*
 * Runs the registration flow end to end through a scripted `Escenario`: `Registrar` fills
 * `RegistroPage` field by field, and `Verificar` enters the code on `CodigoPage`. The results are
 * checked in two places, the `usuarios` and `favoritos` lists in `e.Estado` and the local
 * `DataBaseService`, which `Leer` reads through `e.App.Invoke`. Each test builds its own
 * `Escenario` inside `using`, so no state carries from one test to the next.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using Xunit;

namespace SelteVex.Tests
{
    /// <summary>Registro y código de verificación (issue 3), por las páginas como las une la app.</summary>
    public class RegistroTests
    {
        /// <summary>
        /// Typed into the form and later matched against the local user record and the saved
        /// favourite's `CorreoElectronico`.
        /// </summary>
        const string Correo = "ana.ruiz@correo.example";

        /// <summary>Arranca con la carpeta vacía (salvo si ya está en RegistroPage) y llena RegistroPage como un usuario; toca "Registro".</summary>
        static void Registrar(Escenario e, string nombre, bool iniciar = true)
        {
            // The logout test passes false so it can register again on the `RegistroPage` that
            // logout leaves open.
            if (iniciar) e.Iniciar();
            e.Comandos($"tap {e.Numero("Grid (tap)")}");
            // Enters 15/04/1990 as day, month and year; the logout test later checks that the
            // screen no longer shows it as "04/15/1990".
            e.Comandos($"type {e.Numero("DD")} 15", $"type {e.Numero("MM")} 04", $"type {e.Numero("AAAA")} 1990", $"tap {e.Numero("Grid (tap)")}");
            e.Comandos($"type {e.Numero("Nombre y apellido")} {nombre}", $"type {e.Numero("Póliza")} 1234567",
                $"type {e.Numero("Celular")} 3001112233", $"type {e.Numero("Correo")} {Correo}",
                $"pick {e.Numero("Tipo documento")} 0", $"type {e.Numero("Número documento")} 1047382910",
                $"tap {e.Numero("Button: Registro")}");
        }

        /// <summary>
        /// Returns the single user entry in `usuarios`, or null when there is none;
        /// `SingleOrDefault` throws if there is more than one.
        /// </summary>
        static JObject Usuario(Escenario e)
        {
            lock (e.Estado.Bloqueo)
            {
                // The clone lets callers read the entry after the lock is released.
                return (JObject)e.Estado.Lista("usuarios").OfType<JObject>().SingleOrDefault()?.DeepClone();
            }
        }

        /// <summary>Escribe el código en CodigoPage y lo acepta.</summary>
        static void Verificar(Escenario e, string codigo)
        {
            // "ok" is sent after every attempt, whether or not an alert appears.
            e.Comandos($"type {e.Numero("Código de validación")} {codigo}", $"tap {e.Numero("Grid (tap)")}", "ok");
        }

        /// <summary>
        /// Runs the read on the app through `Invoke` with a fresh `DataBaseService`; returns
        /// default(T) if the delegate never stored a value.
        /// </summary>
        static T Leer<T>(Escenario e, Func<DataBaseService, T> lectura)
        {
            T valor = default(T);
            e.App.Invoke(() => valor = lectura(new DataBaseService()));
            return valor;
        }

        [Fact]
        public void RegistrarGuardaElUsuarioEnviaElCodigoYMuestraCodigoPage()
        {
            using (var e = new Escenario())
            {
                Registrar(e, "Ana Ruiz");

                Assert.IsType<CodigoPage>(e.App.CurrentPage);
                var usuario = Usuario(e);
                // "Ana Ruiz" is split at the space, so `Nombre` keeps only "Ana".
                Assert.Equal("Ana", (string)usuario["Nombre"]);
                Assert.Matches("^[0-9]{8}$", (string)usuario["Pin"]);
                Assert.Equal((string)usuario["Pin"], SelteVex.App.CodigoSecondStep);
                var local = Leer(e, db => db.GetUsuario());
                // Comparing as one tuple checks all four local fields in a single assertion.
                Assert.Equal(("Ana", "Ruiz", 3001112233L, Correo), (local.NombreUsuario, local.ApellidoUsuario, local.NumeroCelular, local.CorreoElectronico));
            }
        }

        [Fact]
        public void ElCodigoCorrectoValidaAgregaLaPolizaYAbreElMenu()
        {
            using (var e = new Escenario())
            {
                Registrar(e, "Ana Ruiz");
                var antes = e.App.VirtualTime;
                e.Comandos($"tap {e.Numero("Solicitar código")}");
                Assert.Contains("TOAST Se ha enviado un código de activación por SMS.", e.App.Log);
                // Requesting the code must move virtual time forward by at least 31 seconds.
                Assert.True(e.App.VirtualTime - antes >= TimeSpan.FromSeconds(31));

                var usuario = Usuario(e);
                Verificar(e, (string)usuario["Pin"]);

                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);
                Assert.Equal(1, Leer(e, db => db.GetCodigoValidacion()).Validado);
                Assert.Equal((int)usuario["id_UsuarioDnn"], SelteVex.App.IdUsuarioDnn);
                JObject favorito;
                lock (e.Estado.Bloqueo)
                {
                    // `Single` fails the test if there is no favourite, or more than one, with
                    // this email.
                    favorito = e.Estado.Lista("favoritos").OfType<JObject>().Single(f => (string)f["CorreoElectronico"] == Correo);
                }
                // The policy typed at registration becomes the `Nic`, and the `Alias` is "SIN
                // ALIAS".
                Assert.Equal(("1234567", "SIN ALIAS"), ((string)favorito["Nic"], (string)favorito["Alias"]));
            }
        }

        [Fact]
        public void AlVolverAIniciarMuestraElVideoYConOmitirVaAlMenu()
        {
            using (var e = new Escenario())
            {
                Registrar(e, "Ana Ruiz");
                Verificar(e, (string)Usuario(e)["Pin"]);

                // After validation, the next start shows the intro video with the full name; once
                // the switch is toggled and Continuar tapped, a later start goes straight to the
                // menu.
                e.Iniciar();
                Assert.IsType<VideoIntroPage>(e.App.CurrentPage);
                Assert.Contains("Label: Ana Ruiz", e.App.Screen());
                e.Comandos($"toggle {e.Numero("Switch")}", $"tap {e.Numero("Continuar")}");
                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);

                e.Iniciar();
                Assert.IsType<MiEnergiMasterDetailPageDetail>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void UnCodigoErradoSeRechazaYQuedaGuardado()
        {
            using (var e = new Escenario())
            {
                Registrar(e, "Ana Ruiz");
                // Adds one and wraps within eight digits: "12345678" gives "12345679", and
                // "99999999" gives 100000000 % 100000000 = 0, which is "00000000". The result
                // always differs from the real pin.
                string errado = ((long.Parse((string)Usuario(e)["Pin"]) + 1) % 100000000).ToString("D8");
                Verificar(e, errado);

                Assert.Contains("ALERT Validando código: Código inválido.", e.App.Log);
                Assert.IsType<CodigoPage>(e.App.CurrentPage);
                var intento = Leer(e, db => db.GetValidarCodigo());
                // The wrong attempt is stored with Validado 0, and no validation record or
                // favourite is created.
                Assert.Equal((errado, 0), (intento.Digitado, intento.Validado));
                Assert.Null(Leer(e, db => db.GetCodigoValidacion()));
                Assert.Empty(e.Estado.Lista("favoritos"));

                e.Iniciar();
                // Without a valid code, restarting returns to registration.
                Assert.IsType<RegistroPage>(e.App.CurrentPage);
            }
        }

        [Fact]
        public void CerrarSesionOlvidaAlUsuarioYDejaElFormularioLimpioParaOtroRegistro()
        {
            using (var e = new Escenario())
            {
                Registrar(e, "Ana Ruiz");
                Verificar(e, (string)Usuario(e)["Pin"]);
                MenuTests.Menu(e, "Cerrar sesión");

                Assert.IsType<RegistroPage>(e.App.CurrentPage);
                var pantalla = e.App.Screen();
                // After logout the spinner is stopped and none of the previously typed values
                // remain on screen.
                Assert.DoesNotContain("ActivityIndicator: running", pantalla);
                foreach (var dato in new[] { "Ana Ruiz", "1234567", "3001112233", Correo, "04/15/1990", "1047382910" })
                {
                    Assert.DoesNotContain(dato, pantalla);
                }
                e.App.Invoke(() =>
                {
                    var db = new DataBaseService();
                    // After logout, `GetUsuario` gives a user with Id 0, not null.
                    Assert.Equal(0, db.GetUsuario().Id);
                    Assert.Null(db.GetCodigoValidacion());
                    Assert.Empty(db.GetInboxAll());
                });
                Registrar(e, "Luis Gómez", iniciar: false);
                Assert.IsType<CodigoPage>(e.App.CurrentPage);
                Assert.Equal("Luis", Leer(e, db => db.GetUsuario()).NombreUsuario);
            }
        }

        [Fact]
        public void UnNombreDeUnaPalabraNoSeRegistra()
        {
            using (var e = new Escenario())
            {
                // With no space in the name, `Registrar` leaves an alert that is dismissed with
                // "ok", and no user is stored.
                Registrar(e, "Ana");

                Assert.Contains("ALERT Error: Debe ingresar el nombre y apellido separado por un espacio.", e.App.Log);
                e.Comandos("ok");
                Assert.IsType<RegistroPage>(e.App.CurrentPage);
                Assert.Null(Usuario(e));
            }
        }
    }
}
