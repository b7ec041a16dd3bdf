/*
 * Routes menu selections to screens: Navigate and NavigateParameter take a page key, hide the
 * master menu, then push, pop or replace pages on App.Navigator or open an external URI. Several
 * keys first ask apiService.GetParametros for a flag and go on only when its ds_Valor is "1",
 * otherwise showing a maintenance popup; the location keys also need GPS on and location
 * permission granted. Re-entry on some keys is blocked by isOpen flags on the MainViewModel from
 * GetInstance, cleared before the push and set back after it or on failure. Failures inside try
 * blocks are logged with device model and name, or dropped, and never reach the caller.
 */
using SelteVex.Interfaces;
using SelteVex.View;
using SelteVex.ViewModel;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelteVex.Services
{
    /// <summary>
    /// Each instance builds its own MessagingService and ApiService; only the view model is
    /// obtained through MainViewModel.GetInstance().
    /// </summary>
    public class NavigationService
    {
        public MessagingService Ms { get; set; }
        public ApiService apiService { get; set; }
        /// <summary>
        /// Cached verification page, reused across VerificacionTecnicoPage navigations until its
        /// _canClose flag calls for a fresh one.
        /// </summary>
        VerificacionTecnicaPage _VerificacionTecnicaPage;
        /// <summary>
        /// Source of the isOpen guard flags, Posicion, DenunciaFraudes and TotalNoticiasSinLeer
        /// that the cases below read and write.
        /// </summary>
        MainViewModel mainViewModel;
        public NavigationService()
        {
            Ms = new MessagingService();
            apiService = new ApiService();
            mainViewModel = MainViewModel.GetInstance();
        }
        /// <summary>
        /// Dispatches on pageName; an unknown key falls to default and does nothing more, but the
        /// menu has still been closed by the first line.
        /// </summary>
        [Obsolete]
        public async Task Navigate(string pageName)
        {
            // Runs before every case, default included, so any call closes the side menu.
            App.Master.IsPresented = false;
            switch (pageName)
            {
                // Pops back to the root page; this case has no try, so a failure propagates to the
                // caller.
                case "MainPage":
                    await App.Navigator.PopToRootAsync();
                    break;
                case "DonacionLink":
                     // A malformed AppConfiguration.URL_APORTE makes new Uri throw, and that is
                     // swallowed here with no message.
                     try
                    {
                        Device.OpenUri(new Uri(AppConfiguration.URL_APORTE));
                    }
                    catch (Exception)
                    {
                    }
                    break;

                // Back and RetronarAMenu both pop one page and have no try, so a failure
                // propagates to the caller.
                case "Back":
                    await App.Navigator.PopAsync();


                    break;
                case "ReporteDanosMenuPage":
                    try
                    {
                        // Remote switch: only a ds_Valor of exactly "1" opens the module; any
                        // other string, e.g. "0" or "1 ", shows the maintenance popup, and a null
                        // result throws on ds_Valor and ends in the catch.
                        var solicitudesModule= await apiService.GetParametros("IS_DANOSMODULE_ACTIVE");
                        if (solicitudesModule.ds_Valor == "1")
                        {
                            // The counter rises only when the module is active, unlike the GPS
                            // cases below, which count the tap before any check.
                            App.ContadorMenuHamburguesa += 1;
                            // The push is posted to the main thread and not awaited, so this case
                            // returns before the page appears and an error inside the lambda is
                            // not caught by this try.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await App.Navigator.PushAsync(new ReporteDanosMenuPage());
                            });
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Logs device model, name and message; this is the only case that also
                        // reports the exception to App Center Crashes.
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                        Crashes.TrackError(ex);
                    }
                    break;

                case "FormularioReporteDano":
                    await App.Navigator.PushAsync(new FormularioReporteDano());
                    break;

                case "RetronarAMenu":
                    await App.Navigator.PopAsync();
                    break;

                // PagosPage and ListadoFacturas both push PagaFacturaMenuPage and count the tap
                // before pushing.
                case "PagosPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new PagaFacturaMenuPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "AhorroEnergiaPage":
                    try
                    {
                        // Re-entry guard: the flag is false while the push is awaited, so a second
                        // tap in that window does nothing and does not bump the counter.
                        if (mainViewModel.isOpenAhorroEnergia)
                        {
                            mainViewModel.isOpenAhorroEnergia = false;
                            App.ContadorMenuHamburguesa += 1;
                            // Opens with an empty advice collection; NavigateParameter's
                            // AhorroEnergiaPage case passes a filled one and has no guard.
                            await App.Navigator.PushAsync(new AhorroEnergiaPage(new System.Collections.ObjectModel.ObservableCollection<Model.ConsejoAhorro>()));
                            mainViewModel.isOpenAhorroEnergia = true;

                        }

                    }
                    catch (Exception ex)
                    {
                        // Restores the guard after a failure so the menu entry does not stay
                        // locked.
                        mainViewModel.isOpenAhorroEnergia = true;
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                
                case "ActualizacionDatosPage":
                    try
                    {
                        // Connectivity is checked before the guard, so an offline tap shows the
                        // message and leaves isOpenTuInformacion and the counter unchanged.
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await Ms.ShowMessage("Conectividad", "Verifique su conexión a internet.");
                        }
                        else
                        {
                            if (mainViewModel.isOpenTuInformacion)
                            {
                                mainViewModel.isOpenTuInformacion = false;
                                App.ContadorMenuHamburguesa += 1;
                                await App.Navigator.PushAsync(new TusDatosPage());
                                mainViewModel.isOpenTuInformacion = true;
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // Same restore as for isOpenAhorroEnergia: a failed push must not leave
                        // the entry disabled.
                        mainViewModel.isOpenTuInformacion = true;
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;

                // No try and no counter change; a failure propagates to the caller.
                case "RegistroPage":
                    await App.Navigator.PushAsync(new RegistroPage());


                    break;
                case "MisReportesPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new MisReportesPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "ToRoot":
                    // Same target as MainPage, with animation requested explicitly.
                    await App.Navigator.PopToRootAsync(true);
                    break;
                case "PuntosPagoYAtencionPage":
                    try
                    {
                        // The tap is counted first, even if GPS or permission later blocks
                        // navigation.
                        App.ContadorMenuHamburguesa += 1;
                        // The platform IPermisoGPS service reports whether GPS is on; false ends
                        // the case with a toast and no permission prompt.
                        bool estado = DependencyService.Get<IPermisoGPS>().ActivarGPS();
                        if (estado)
                        {
                             // Prompts only when not already granted; the request result replaces
                             // status, so a denial leads to the message branch.
                             var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                            if (status != PermissionStatus.Granted)
                            {
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                                status = results[Permission.Location];
                            }
                            if (status == PermissionStatus.Granted)
                            {
                                try
                                {
                                    // Guard against double taps while the position is fetched and
                                    // the page is pushed.
                                    if (mainViewModel.isOpenPuntPagaAten)
                                    {
                                        mainViewModel.isOpenPuntPagaAten = false;
                                        var locator = CrossGeolocator.Current;
                                        // Waits up to 10 seconds for a fix and stores it on the
                                        // view model before pushing, so the page can read
                                        // Posicion; any exception from the fix or the push goes to
                                        // the inner catch.
                                        mainViewModel.Posicion = await locator.GetPositionAsync(timeout: TimeSpan.FromSeconds(10));
                                        await App.Navigator.PushAsync(new PuntosPagoYAtencionPage());
                                        mainViewModel.isOpenPuntPagaAten = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The inner catch restores the guard and shows the
                                    // location-permission toast, whatever the exception was.
                                    mainViewModel.isOpenPuntPagaAten = true;

                                    var dd = ex.Message;
                                    DependencyService.Get<IMessage>().LongAlert("Debe otorgar permisos de acceso a ubicación para ver los puntos de pago y atención.");

                                }

                            }
                            else
                            {
                                await Ms.ShowMessage("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver los puntos de pago y atención.");

                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().LongAlert("Para acceder a los puntos de pago y atención es necesario activar el GPS de su teléfono.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                // Same GPS and permission checks as PuntosPagoYAtencionPage, but with no guard
                // flag and no position fetch before pushing PuntosAtencionPage.
                case "PuntoAtencionPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        bool estado = DependencyService.Get<IPermisoGPS>().ActivarGPS();
                        if (estado)
                        {
                             var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                             if (status != PermissionStatus.Granted)
                            {
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                                status = results[Permission.Location];
                            }
                             if (status == PermissionStatus.Granted)
                             {
                                 await App.Navigator.PushAsync(new PuntosAtencionPage());
                             }
                             else
                             {
                                await Ms.ShowMessage("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver los puntos de pago y atención.");

                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().LongAlert("Para acceder a los puntos de pago y atención es necesario activar el GPS de su teléfono.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }


                    break;
                // Same GPS and permission sequence; only the target page and the message texts
                // differ.
                case "MantenimientoProgramadoPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        bool estado = DependencyService.Get<IPermisoGPS>().ActivarGPS();
                        if (estado)
                        {
                            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                            if (status != PermissionStatus.Granted)
                            {
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                                status = results[Permission.Location];
                            }
                            if (status == PermissionStatus.Granted)
                            {
                                await App.Navigator.PushAsync(new MantenimientoProgramadoPage());
                            }
                            else
                            {
                                await Ms.ShowMessage("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver los Mantenimientos red de acueducto.");

                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().LongAlert("Para acceder a los Mantenimientos red de acueducto es necesario activar el GPS de su teléfono.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "VideoAtencion":
                    try
                    {
                        // Two remote lookups: the activation flag, then VIDEO_URL, whose ds_Valor
                        // is opened as a URI; a null or malformed value makes new Uri throw into
                        // the catch.
                        var solicitudesModule = await apiService.GetParametros("IS_VIDEOATENCION_ACTIVE");
                        if (solicitudesModule.ds_Valor == "1")
                        {
                            var url = await apiService.GetParametros("VIDEO_URL");
                            Device.OpenUri(new Uri(url.ds_Valor));
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                case "AgendaCita":
                    try
                    {
                        // Gated by a flag like the others, but the URL comes from
                        // AppConfiguration, not from a parameter.
                        var solicitudesModule = await apiService.GetParametros("IS_AGENDACITA_ACTIVE");
                        if (solicitudesModule.ds_Valor == "1")
                        {
                            Device.OpenUri(new Uri(AppConfiguration.urlAgendaTuCita));
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                case "LineaAtencion":
                    try
                    {
                        // Same pattern as AgendaCita, opening AppConfiguration.urlLineaAtencion
                        // when IS_LINEAATENCION_ACTIVE is "1".
                        var solicitudesModule = await apiService.GetParametros("IS_LINEAATENCION_ACTIVE");
                        if (solicitudesModule.ds_Valor == "1")
                        {
                            Device.OpenUri(new Uri(AppConfiguration.urlLineaAtencion));
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }
                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                // No try and no counter change; a failure propagates to the caller.
                case "CodigoPage":
                    await App.Navigator.PushAsync(new CodigoPage());
                    break;

                case "LogoutPage":
                    // Runs synchronously and replaces MainPage, so nothing later in this call
                    // needs App.Navigator.
                    LogoutApp();
                    break;
                case "NoticiasNovedadesMenuPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new NoticiasNovedadesMenuPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "ProcesoDePagoPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new ProcesoDePagoPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "ListadoFacturas":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new PagaFacturaMenuPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                // Reuses one page object: created on first use and recreated only when the
                // previous instance reports _canClose. Example: first call finds null and creates
                // it; if _canClose is still false on the next call, the same instance is pushed
                // again.
                case "VerificacionTecnicoPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        if (_VerificacionTecnicaPage == null)
                        {
                            _VerificacionTecnicaPage = new VerificacionTecnicaPage();

                        }
                        if (_VerificacionTecnicaPage._canClose)
                        {
                            _VerificacionTecnicaPage = new VerificacionTecnicaPage();

                        }

                        await App.Navigator.PushAsync(_VerificacionTecnicaPage);

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "PQRMenuPage":
                    try
                    {
                        // The counter rises only after the flag check passes, as in
                        // ReporteDanosMenuPage.
                        var solicitudesModule = await apiService.GetParametros("IS_PQRMODULE_ACTIVE");
                        if (solicitudesModule.ds_Valor =="1")
                        {
                            App.ContadorMenuHamburguesa += 1;
                            await App.Navigator.PushAsync(new PQRMenuPage());
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                // Pushes the same page as PuntosPagoYAtencionPage but skips GPS, permission, guard
                // and position fetch, so Posicion keeps whatever value it had.
                case "PuntosPagoYAtencionMenuPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new PuntosPagoYAtencionPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }

                    break;
                case "CerrarPage":
                    // Ends the process at once; nothing after it runs, and no session or
                    // view-model state is cleared first.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    break;

                case "DenunciaFraudePage":
                    try
                    {
                        // Combines the remote flag and a guard: the guard is only touched when the
                        // module is active.
                        var solicitudesModule = await apiService.GetParametros("IS_FRAUDEMODULE_ACTIVE");
                        if (solicitudesModule.ds_Valor == "1")
                        {
                            if (mainViewModel.isOpenDenunciaFraude)
                            {
                                mainViewModel.isOpenDenunciaFraude = false;
                                App.ContadorMenuHamburguesa += 1;
                                // DenunciaFraudes is created lazily on the view model, so it is
                                // non-null when the page is pushed and an existing instance is
                                // kept.
                                if (mainViewModel.DenunciaFraudes == null)
                                {
                                    mainViewModel.DenunciaFraudes = new DenunciaFraudeViewModel();
                                }
                                await App.Navigator.PushAsync(new DenunciaFraudePage());
                                mainViewModel.isOpenDenunciaFraude = true;

                            }

                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"));

                        }

                    }
                    catch (Exception ex)
                    {
                        // The catch sets the guard to true even when the failure came from
                        // GetParametros, before the guard was ever cleared.
                        mainViewModel.isOpenDenunciaFraude = true;
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;

                default:
                    break;

            }
        }
        /// <summary>
        /// Same dispatch, with parameter cast to the type each page needs. A cast of null succeeds,
        /// but a wrong type throws InvalidCastException: logged in some cases, dropped silently in
        /// BancoPage, NoticiaNovedadPage and CodigoBarrasPage, and unhandled in DescripcionPage.
        /// </summary>
        public async Task NavigateParameter(string pageName, object parameter)
        {
            App.Master.IsPresented = false;
            switch (pageName)
            {

                // No try here: a bad cast or a push failure reaches the caller.
                case "DescripcionPage":
                    App.ContadorMenuHamburguesa += 1;
                    await App.Navigator.PushAsync(new DescripcionPage((Model.ConsejoAhorro)parameter));
                    break;

               case "AhorroEnergiaPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        // Shows the collection it is given, with no re-entry guard, unlike
                        // Navigate's AhorroEnergiaPage case.
                        await App.Navigator.PushAsync(new AhorroEnergiaPage((System.Collections.ObjectModel.ObservableCollection<Model.ConsejoAhorro>)parameter));

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                case "NoticiasNovedadesListaPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        // parameter is ignored for this key.
                        await App.Navigator.PushAsync(new NoticiasNovedadesListaPage());

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                case "ProcesoDePagoPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        // Same key as in Navigate, but here the page receives the Model.Documento
                        // passed in.
                        await App.Navigator.PushAsync(new ProcesoDePagoPage((Model.Documento)parameter));

                    }
                    catch (Exception ex)
                    {
                        LogService.LogData($"Modelo: {DeviceInfo.Model}" + Environment.NewLine +
                            $"Nombre: {DeviceInfo.Name}" + Environment.NewLine + ex.Message + Environment.NewLine);
                    }
                    break;
                case "BancoPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        // This case and the two after it discard errors without logging, so a
                        // failed push leaves no trace.
                        await App.Navigator.PushAsync(new BancoPage((Model.PagoResponse)parameter));

                    }
                    catch (Exception)
                    {
                    }
                    break;
                case "NoticiaNovedadPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new NoticiaNovedadPage((Model.Noticia)parameter));

                    }
                    catch (Exception)
                    {
                    }
                    break;
                case "CodigoBarrasPage":
                    try
                    {
                        App.ContadorMenuHamburguesa += 1;
                        await App.Navigator.PushAsync(new CodigoBarrasPage((Model.Documento)parameter));

                    }
                    catch (Exception)
                    {
                    }
                    break;
                   
                default:
                    break;
            }

        }

        /// <summary>
        /// Cierra la sesión: olvida el usuario guardado, sus códigos de validación y sus mensajes, y vuelve al registro.
        /// </summary>
        void LogoutApp()
        {
            // The stored local user is deleted first; the in-memory App fields are then reset to
            // match.
            new DataBase.DataAccess().EliminarUsuarioLocal();
            // The chained assignment sets all six session strings to null in one statement.
            App.NumeroCelular = App.NIC = App.Nombre = App.Apellidos = App.CorreoElectronico = App.NumeroDocumento = null;
            App.IdUsuarioDnn = 0;
            App.PolizaDefault = null;
            // A new empty collection rather than null, so code reading ListaFavoritos after logout
            // gets an empty list.
            App.ListaFavoritos = new System.Collections.ObjectModel.ObservableCollection<Model.ResponseFavorites>();
            // Drops the inbox page cached on the MainPageSingleton instance, so the old session's
            // page is not kept.
            MainPageSingleton.GetInstance()._InboxPage = null;
            // The unread count is a string, reset to "0".
            mainViewModel.TotalNoticiasSinLeer = "0";
            // Only the nombreUsuario key is removed; other Properties entries stay, and nothing
            // here saves them.
            Application.Current.Properties.Remove("nombreUsuario");
            // Replacing MainPage discards the whole navigation stack, and the user lands on
            // registration.
            Application.Current.MainPage = new RegistroPage();
        }
        /// <summary>
        /// Installs MiEnergiMasterDetailPage as the root; being internal, it can only be called
        /// from inside this assembly.
        /// </summary>
        internal void SetMainPage()
        {
            Application.Current.MainPage = new MiEnergiMasterDetailPage();
        }

    }

}
