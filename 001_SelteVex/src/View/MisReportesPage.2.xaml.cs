using SelteVex.Model;
using SelteVex.Resource;
using SelteVex.ViewModel;
using System;
using Xamarin.Forms;

namespace SelteVex.View
{
    public partial class MisReportesPage : ContentPage
    {
      
      
        public bool _canClose;
        ReporteDanosViewModel rep_vm;
       
        public MisReportesPage()
        {
            InitializeComponent();
            rep_vm = new ReporteDanosViewModel();
            ListCell_label.HorizontalTextAlignment= TextAlignment.Center;
            

            if (!conteo_item())
            {
                ListCell_label.IsVisible = true; // mensaje No se encontraron datos 

            }

        }

        async void OnCounterClicked(object sender, EventArgs e)
        {

            var button = sender as Button;
            string tipoReporte = button.Text;
            // The button text becomes the report type shown on the detail page. CommandParameter
            // must convert to an integer report code; non-numeric text throws.
            int codigo = Convert.ToInt32(button.CommandParameter);


        
            var modificacionClientePresenter = new ReportesRealizadosPresenter();
            reportesRealizados respuesta = await modificacionClientePresenter.TraerReporteRealizado(codigo, GlobalSetting.Instance.NumeroContrato);


            if (respuesta!=null)
            {
                // The detail is placed on the shared instance before the push so the detail page
                // can read it. A null response opens nothing.
                DetalleMisReportesViewModel.GetInstance().DetalleMisReportes = respuesta;
            
                await Navigation.PushAsync(new MenuDetalleMisReportes(tipoReporte));
            }

        }


        #region dispositivo
        /// <summary>
        /// Same back rule as the other report pages: above 1 on the menu counter, back goes to the
        /// root.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            // Home click 
            if (App.ContadorMenuHamburguesa > 1)
            {
                Navigation.PopToRootAsync();

                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }


        }
        #endregion
    }
}
