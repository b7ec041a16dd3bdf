/*
 * Looks up a filed PQR by its filing number. Consultar stops with a message when the number is
 * blank or the device is offline. Otherwise it queries the service with the trimmed number and
 * stores the answer in PQRConsultada. That setter also notifies Consultada, so bound views can
 * show or hide the result.
 */
using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Consulta de una PQR radicada por su número (ListaPQRPage).
    /// </summary>
    public class PQRViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private MessagingService messagingService;
        public event PropertyChangedEventHandler PropertyChanged;

        public PQRViewModel()
        {
            apiService = new ApiService();
            messagingService = new MessagingService();
        }

        string numeroRadicado;
        public string NumeroRadicado
        {
            get { return numeroRadicado; }
            set
            {
                numeroRadicado = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NumeroRadicado)));
            }
        }

        PQRRadicada pqrConsultada;
        /// <summary>
        /// La última PQR encontrada; null mientras no hay ninguna.
        /// </summary>
        public PQRRadicada PQRConsultada
        {
            get { return pqrConsultada; }
            set
            {
                pqrConsultada = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PQRConsultada)));
                // Consultada has no field of its own and is computed from PQRConsultada, so its
                // change must be announced here.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Consultada)));
            }
        }

        public bool Consultada
        {
            get { return PQRConsultada != null; }
        }

        bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
            }
        }

        public ICommand ConsultarCommand
        {
            get { return new RelayCommand(Consultar); }
        }

        private async void Consultar()
        {
            // A blank or whitespace-only number shows a message and makes no request.
            if (string.IsNullOrWhiteSpace(NumeroRadicado))
            {
                await messagingService.ShowMessage("Consulta de PQR", "Debe ingresar el número de radicado.");
                return;
            }
            // When the device is offline, no request is made and any earlier result stays shown.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await messagingService.ShowMessage("Conectividad", "Verifique su conexión a internet.");
                return;
            }
            IsRunning = true;
            try
            {
                // Trimming sends " 123 " as "123".
                PQRConsultada = await apiService.GetPQRRadicada(NumeroRadicado.Trim());
            }
            catch (Exception)
            {
                // A failed query clears any earlier result, and the indicator is turned off before
                // the dialog is awaited.
                PQRConsultada = null;
                IsRunning = false;
                await messagingService.ShowMessage("Consulta de PQR", "No fue posible consultar la PQR, intente más tarde.");
                return;
            }
            IsRunning = false;
            // A null answer without an exception is treated as not found. For example, input " 123
            // " gives "No existe una PQR con el número 123."
            if (PQRConsultada == null)
            {
                await messagingService.ShowMessage("Consulta de PQR", "No existe una PQR con el número " + NumeroRadicado.Trim() + ".");
            }
        }
    }
}
