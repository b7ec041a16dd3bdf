/*
 * Shows the damage-report menu page, binds it to a new ReporteDanosViewModel and pushes a page
 * chosen by the tapped item's text. The form page and the reports page are kept in fields, so a
 * tap reuses the kept page unless its _canClose flag is set. The form's view model lives on the
 * MainViewModel singleton and is created on first use. The back button pops to the root when
 * App.ContadorMenuHamburguesa is above one.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReporteDanosMenuPage : ContentPage
    {

        #region Variables

        /// <summary>
        /// Kept between taps. A new instance replaces it only when the field is null or the kept
        /// page has _canClose set.
        /// </summary>
        FormularioReporteDano _FormularioReporteDano;
        MisReportesPage _MisReportesPage;


        #endregion


        public ReporteDanosMenuPage() 
        {
            InitializeComponent();
            ReporteDanosViewModel rep_vm = new ReporteDanosViewModel();
            BindingContext = rep_vm;


            // The navigation bar is hidden on every platform except iOS. On iOS the bar stays,
            // with an empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }


        }


        #region Métodos

        private async void MenuItemTapped(object sender, ItemTappedEventArgs e)
        {            

            // Branches are chosen by matching display text exactly, so renaming a menu item's
            // texto changes the routing. Any unmatched text opens the reports list.
            if (((ReporteDanoMenuItem)e.Item).texto == "Reporte de daños")
            {

         // Kept on the singleton so the form's state outlives this page.
         if (MainViewModel.GetInstance().FormularioReporteDanos == null)
                {
                    MainViewModel.GetInstance().FormularioReporteDanos = new FormularioReporteDanosViewModel();
                }

                if(_FormularioReporteDano == null)
                {
                    _FormularioReporteDano = new FormularioReporteDano();
                    await Navigation.PushAsync(_FormularioReporteDano);
                }

                // This check runs even right after the first push above, so a new page whose
                // _canClose is already true is pushed a second time.
                if (_FormularioReporteDano._canClose)
                {
                    _FormularioReporteDano = new FormularioReporteDano();
                    await Navigation.PushAsync(_FormularioReporteDano);
                }
                
            }
            else if (((ReporteDanoMenuItem)e.Item).texto == "Reporte por póliza o dirección")
            {
                await Navigation.PushAsync(new AlcanceDanoPage());
            }
            else
            {
                if (_MisReportesPage == null)
                {
                   
                    _MisReportesPage = new MisReportesPage();
                    await Navigation.PushAsync(_MisReportesPage);
                }


                if (_MisReportesPage._canClose)
                {
                
                    _MisReportesPage = new MisReportesPage();
                    await Navigation.PushAsync(_MisReportesPage);
                }
                

            }
            
                        
        }

        #region dispositivo
        protected override bool OnBackButtonPressed()
        {

            // Home click 
            if (App.ContadorMenuHamburguesa > 1)
            {
                // Not awaited. Returning true stops the default back handling.
                Navigation.PopToRootAsync();

                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }


        }
        #endregion

        #endregion
    }


}
