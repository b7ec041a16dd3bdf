/*
 * Code-behind for a Xamarin.Forms page where a PQR request is filled in. It creates a
 * FormularioPQRViewModel, uses it as the binding context and passes picker choices, the attached
 * file and country/city autocomplete typing on to it. When the policy entry loses focus, its value
 * is checked through the view model and may be replaced, with the typed value moved to a
 * previous-reference field. Back navigation goes through a confirmation dialog. The loaded flag
 * blocks overlapping file pickers, and paisSelec and ciudadSelec hold the last tapped suggestion
 * so that entry text equal to it keeps the suggestion list hidden.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormularioPQRPage : ContentPage
    {
        /// <summary>
        /// True while a file pick is running. Every exit path of BtnArchivoClickedAsync sets it
        /// back to false, so a later tap can open the picker again.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Trimmed name of the last country tapped in ListaPaises. It is compared with the entry
        /// text in Pais_TextChanged and set to "" by nothing shown here.
        /// </summary>
        private string paisSelec = "";
        private string ciudadSelec = "";

        /// <summary>
        /// Defaults to false, but the constructor sets it to true before anything else reads it.
        /// </summary>
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create("EnableBackButtonOverride", typeof(bool),
                typeof(FormularioPQRPage), false, BindingMode.OneWay);

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        /// <summary>
        /// Holds the confirm-then-pop handler that the constructor assigns when the override is
        /// enabled.
        /// </summary>
        public Action CustomBackButtonAction { get; set; }

        public SelteVex.ViewModel.FormularioPQRViewModel formularioPQRViewModel;

        private ComentariosPopup comentariosPopup;
        /// <summary>
        /// Raw result of the last picker call. Its DataArray and FileName are assigned into the
        /// view model's FileToApi object, which is what the view model holds.
        /// </summary>
        public FileData filedata;
        public bool _canClose;

        public FormularioPQRPage()
        {
            InitializeComponent();

            // Set just before the check below, so the handler assignment inside that branch always
            // runs.
            EnableBackButtonOverride = true;

            // The previous-reference pair stays hidden until txtPoliza_Unfocused finds a policy to
            // convert.
            txtReferenciaAnterior.IsVisible = false;
            lblReferenciaAnterior.IsVisible = false;

            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = async () =>
                {
                    if (await DisplayAlert("Confirmación", "Esta seguro que desea cancelar el envío su PQR", "Si", "No"))
                    {
                        await Navigation.PopAsync(true);
                    }
                };
            }

            loaded = false;
            BtnArchivo.Clicked += BtnArchivoClickedAsync;
            formularioPQRViewModel = new FormularioPQRViewModel();
            this.BindingContext = formularioPQRViewModel;
            // Outside iOS the navigation bar is hidden. On iOS it stays but gets an empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                this.Title = string.Empty;
            }


            comentariosPopup = new ComentariosPopup();
            // The free-text concept entry is shown only after the "Otro" concept is picked.
            ctCd_Concepto.IsVisible = false;
        }


        /// <summary>
        /// On blur, asks the view model whether the text is an AS400 policy. If it is, the matching
        /// Aquacis policy is fetched, a popup is shown, the entry is overwritten with the Aquacis
        /// value and the typed value moves to the previous-reference field. Any exception ends in a
        /// connection alert, and fields already changed keep their state.
        /// </summary>
        private async void txtPoliza_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!e.IsFocused)
                {
                    // Captured before the entry is overwritten below, so the original number can
                    // still be shown as the previous reference.
                    string polizaAs400 = txtPoliza.Text;
                    if (await formularioPQRViewModel.validarPolizaAs400(txtPoliza.Text))
                    {
                        string polizaAquacis = await formularioPQRViewModel.getPolizaAquacis(txtPoliza.Text);
                        lblReferenciaAnterior.IsVisible = true;
                        txtReferenciaAnterior.IsVisible = true;
                        formularioPQRViewModel.ShowPopupCambioPolizaPQR(polizaAquacis);
                        txtPoliza.Text = polizaAquacis;
                        txtReferenciaAnterior.Text = polizaAs400;
                    }
                    else
                    {
                        txtPoliza.Text = txtPoliza.Text;
                        txtReferenciaAnterior.IsVisible = false;
                        lblReferenciaAnterior.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Validar Póliza", "No fue posible validar la póliza. Verifique su conexión a internet.", "Ok");
            }
            
        }


        /// <summary>
        /// Lets the user attach one file of an accepted type and stores its bytes and name in the
        /// view model. A second tap while the picker is open returns at once because of loaded.
        /// </summary>
        private async void BtnArchivoClickedAsync(object sender, EventArgs e)
        {
            if (loaded)
            {
                return;
            }
            loaded = true;

            try
            {
                filedata = await CrossFilePicker.Current.PickFile();

                // A null result ends the pick. The storage permission is then checked, and the
                // alert is shown only when it is Denied.
                if (filedata == null)
                {
                    loaded = false;
                    var permisos = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    if (permisos == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                    {
                        await DisplayAlert("PQR", "Debe otorgar permisos de acceso a almacenamiento para que la aplicación acceda a la galería de su dispositivo.", "Ok");
                    }
                    return;
                }
                // ext actually holds the full file name and filename holds its extension, e.g.
                // "acta.docx" gives ".docx".
                var ext = filedata.FileName;

                string filename = System.IO.Path.GetExtension(ext);

                // The comparison is exact, so an upper-case extension such as ".PDF" goes to the
                // invalid branch.
                if (filename == ".pdf" | filename == ".doc" | filename == ".docx" | filename == ".xls" | filename == ".xlsx" | filename == ".jpg" | filename == ".png")
                {
                    NombreArchivo.Text = ext;
                    NombreArchivo.IsVisible = true;
                    loaded = false;

                    // The view model's FileToApi is created on the first valid file and reused
                    // after that, with only its two fields replaced.
                    if (formularioPQRViewModel.filedata == null)
                    {
                        formularioPQRViewModel.filedata = new Clases.FileToApi();
                        formularioPQRViewModel.filedata.DataArray = filedata.DataArray;
                        formularioPQRViewModel.filedata.FileName = filedata.FileName;
                    }
                    else
                    {
                        formularioPQRViewModel.filedata.DataArray = filedata.DataArray;
                        formularioPQRViewModel.filedata.FileName = filedata.FileName;
                    }

                    
                }
                else
                {
                    // On rejection, the view model's DataArray is cleared but its FileName is kept
                    // from the previous valid file.
                    await DisplayAlert("Extensión inválida", "La extensión del archivo no es válida.", "Ok");
                    if (formularioPQRViewModel.filedata != null)
                    {
                        formularioPQRViewModel.filedata.DataArray = null;
                    }
                    NombreArchivo.IsVisible = false;
                    loaded = false;
                }


            }
            catch (Exception ex)
            {
                loaded = false;
                await DisplayAlert("Error", ex.Message, "Ok");
            }


        }

        /// <summary>
        /// Changing the request type resets ConceptoLoaded, reloads concepts for the type's id
        /// (parsed from a string with int.Parse) and hides and clears the "Otro" text entry.
        /// </summary>
        private void TipoSolicitud_SelectedIndexChanged(object sender, EventArgs e)
        {
            formularioPQRViewModel.ConceptoLoaded = false;
            TipoSolicitud tipoSolicitud = (sender as Picker).SelectedItem as TipoSolicitud;
            formularioPQRViewModel.GetConceptos(int.Parse(tipoSolicitud.id_TipoSolicitudPQR));
            ctCd_Concepto.Text = string.Empty;
            ctCd_Concepto.IsVisible = false;
        }

        /// <summary>
        /// A null selection is ignored. "Otro" stores only the concept id and opens the free-text
        /// entry, while any other concept goes whole to SetConceptoAEnviar.
        /// </summary>
        private void ConceptoSolicitud_SelectedIndexChanged(object sender, EventArgs e)
        {
            TipoConcepto tipoConcepto = (sender as Picker).SelectedItem as TipoConcepto;
            if (tipoConcepto != null)
            {
                if (tipoConcepto.nm_ConceptoPQR == "Otro")
                {
                    ctCd_Concepto.IsVisible = true;
                    formularioPQRViewModel.Id_Concepto = tipoConcepto.id_ConceptoPQR;
                    ctCd_Concepto.Text = string.Empty;
                }
                else
                {
                    ctCd_Concepto.IsVisible = false;
                    formularioPQRViewModel.SetConceptoAEnviar(tipoConcepto);
                }
            }
        }

        private void RegistradoPor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker's items are passed on as their ToString text.
            string registradoPor = (sender as Picker).SelectedItem.ToString();
            formularioPQRViewModel.SetRegistradoPor(registradoPor);
        }

        private void PkrTipoIdentificacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            TipoIdentificacion tipoIdentificacion = (sender as Picker).SelectedItem as TipoIdentificacion;
            formularioPQRViewModel.SetTipoIdentificacion(tipoIdentificacion);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Returning true stops the default back behaviour. The async dialog, which runs after this
        /// returns, decides whether to pop.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();
            return _canClose = true;
        }

        async void ShowExitDialog()
        {            
            if (await DisplayAlert("Confirmación", "Esta seguro que desea cancelar el envío su PQR", "Si", "No"))
            {
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Marks the page closable when it is the top of the navigation stack, or when the stack is
        /// empty.
        /// </summary>
        protected override void OnDisappearing()
        {
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// ComentEditorPopup works as a gate: it stays false while the push runs, so a repeated tap
        /// can't open a second editor. It is restored once PushAsync completes, not when the popup
        /// closes.
        /// </summary>
        private async void ComentariosEditorPopup(object sender, EventArgs e)
        {
            if (formularioPQRViewModel.ComentEditorPopup)
            {
                formularioPQRViewModel.ComentEditorPopup = false;
                ComentariosEditorPopupPage comentariosEditorPopupPage = new ComentariosEditorPopupPage(formularioPQRViewModel);
                await PopupNavigation.Instance.PushAsync(comentariosEditorPopupPage, true);
                formularioPQRViewModel.ComentEditorPopup = true;
            }
        }

        /// <summary>
        /// Filters countries whose name contains the typed text, ignoring case. For example, "co"
        /// keeps every name with "co", "Co" or "CO" in it. The list is hidden when the text is
        /// empty, matches no country or equals the last tapped country.
        /// </summary>
        private void Pais_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (paisSelec == e.NewTextValue)
            {
                formularioPQRViewModel.ListaVisible = false;
                return;
            }

            if (!String.IsNullOrEmpty(e.NewTextValue))
            {
                formularioPQRViewModel.ListaVisible = true;
                ListaPaises.ItemsSource = formularioPQRViewModel.Paises.Where(x => x.nm_Pais.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0);

                if (formularioPQRViewModel.Paises.Where(x => x.nm_Pais.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).Count() == 0)

                {
                    formularioPQRViewModel.ListaVisible = false;
                }
            }
            else
            {
                formularioPQRViewModel.ListaVisible = false;
            }
        }

        /// <summary>
        /// The city text and last chosen city are cleared before the new country's cities are
        /// requested.
        /// </summary>
        private void ListaPaises_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Pais m = (Pais)e.Item;
            formularioPQRViewModel.Pais = m.nm_Pais.TrimEnd();
            paisSelec = m.nm_Pais.TrimEnd();
            formularioPQRViewModel.ListaVisible = false;
            // Cities depend on the country, so the city text and the city last chosen are cleared
            // before the new country's cities are requested (GetCiudades also clears its id).
            ciudadSelec = "";
            entryCiudad.Text = "";
            formularioPQRViewModel.GetCiudades(m.id_Pais);

        }

        /// <summary>
        /// Same filtering as Pais_TextChanged, but idCiudad is set to 0 when no city matches. A
        /// partial text that still matches keeps the previous idCiudad.
        /// </summary>
        private void Ciudad_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ciudadSelec == e.NewTextValue)
            {
                formularioPQRViewModel.ListaVisibleCiudad = false;
                return;
            }

            if (!String.IsNullOrEmpty(e.NewTextValue))
            {
                formularioPQRViewModel.ListaVisibleCiudad = true;
                ListaCiudades.ItemsSource = formularioPQRViewModel.Ciudades.Where(x => x.nm_Ciudad.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0);

                if (formularioPQRViewModel.Ciudades.Where(x => x.nm_Ciudad.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).Count() == 0)
                {
                    formularioPQRViewModel.idCiudad = 0;
                    formularioPQRViewModel.ListaVisibleCiudad = false;
                }
            }
            else
            {
                formularioPQRViewModel.ListaVisibleCiudad = false;
            }
        }

        /// <summary>
        /// Stores the tapped city's name and id. Setting ciudadSelec keeps Ciudad_TextChanged from
        /// reopening the list for that same text.
        /// </summary>
        private void ListaCiudades_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Ciudad c = (Ciudad)e.Item;
            formularioPQRViewModel.Ciudad = c.nm_Ciudad.TrimEnd();
            ciudadSelec = c.nm_Ciudad.TrimEnd();
            formularioPQRViewModel.ListaVisibleCiudad = false;
            formularioPQRViewModel.idCiudad = c.id_Ciudad;
        }

        /// <summary>
        /// Moves txtDireccion's cursor to the start and removes its focus, whichever control raised
        /// the event.
        /// </summary>
        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            txtDireccion.CursorPosition = 0;
            txtDireccion.Unfocus();
        }
    }
}
