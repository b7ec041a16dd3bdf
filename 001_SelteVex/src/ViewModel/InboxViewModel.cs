/*
 * Keeps an inbox of news items in step between a web service and a local database, and exposes it
 * for binding. GetNoticia runs from the constructor and from RefreshCommand. It fetches the items
 * for the phone number held in App, prunes local rows the service no longer returns or marks as
 * deleted or inactive, and stores the new ones. It then rebuilds NoticiasNovedadesLista from the
 * local table, most recently modified first. IsRunning brackets that load, and SinNoticias tells
 * the view whether the list is empty. Opening an item navigates to a detail page and then rebinds
 * the list; deleting one asks for confirmation, removes it on the service and locally, and drops
 * it from the bound list.
 */
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    public class InboxViewModel : INotifyPropertyChanged
    {
        NavigationService navigationService;
        ApiService apiService;

        DataBaseService dbser;


        bool _SinNoticias;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged;
        /// IsRunning and NoticiasNovedadesLista follow the same pattern.
        /// </summary>
        public bool SinNoticias
        {
            get
            {
                return _SinNoticias;
            }
            set
            {
                if (_SinNoticias != value)
                {
                    _SinNoticias = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SinNoticias"));
                }
            }
        }

        public InboxViewModel()
        {

            navigationService = new NavigationService();
            apiService = new ApiService();
            dbser = new DataBaseService();

            // GetNoticia is async void, so the constructor returns before the load finishes; the
            // bound properties fill in once the service call completes.
            GetNoticia();
        }

        ///<summary>
        ///Método que obtiene las noticias de WS
        ///</summary>
        public async void GetNoticia()
        {
            IsRunning = true;

            string celular = App.NumeroCelular;

            List<Noticia> lstNoticia = new List<Noticia>();

            List<Noticia> noticias = new List<Noticia>();


            //Obtiene una lista de noticias de Inbox
            noticias = await apiService.GetNoticias(celular,"2");


            // Local rows whose id is missing from the service response are deleted, so the device
            // keeps only items the service still returns.
            var dbInbox = dbser.GetInboxAll();
            foreach (var item in dbInbox)
            {
                var noticiaitemNoticias = noticias.Where(x => x.id_Noticias == item.id_Noticias).FirstOrDefault();

                if (noticiaitemNoticias == null)
                {
                    //Delete Noticia
                    dbser.DeleteNoticia(item);
                }

            }

            foreach (Noticia noticia in noticias)
            {
                //Noticias "inactivas" y eliminadas que no se muestran
                if (noticia.ind_Eliminado == true || noticia.ind_Activo == false)
                {
                    //Eliminar de dispositivo
                    dbser.DeleteNoticia(noticia);
                }
                else
                {
                    lstNoticia.Add(noticia);
                    // Las nuevas se guardan; las ya guardadas conservan su marca de leída.
                    if (!dbInbox.Any(x => x.id_Noticias == noticia.id_Noticias))
                    {
                        dbser.InsertNoticias(noticia);
                    }
                }
            }

            // Compares the number of visible service items with the number of locally read rows;
            // only when they are equal does the database update below run.
            var totalWSLeidos = lstNoticia.Count;

            var countLeidosDB = dbser.GetInboxLeidos().Count;
        
            // This snapshot of the local table is taken before the conditional update below runs.
            var listaNoticiasLeidasDB = dbser.GetInboxAll();

            if (totalWSLeidos == countLeidosDB)
            {
                dbser.ActualizarNoticiasEliminadasInbox();
            }

            var data = new ObservableCollection<Noticia>(listaNoticiasLeidasDB);



            if (listaNoticiasLeidasDB.Count == 0)
            {

                SinNoticias = true;
            }
            else
            {
                SinNoticias = false;
            }

            // Sorting by elapsed time ascending puts the newest first: an item modified one hour
            // ago comes before one modified three hours ago.
            var ordennoticias = data.OrderBy(noticia => DateTime.Now - noticia.dt_Modificado);

            NoticiasNovedadesLista = new ObservableCollection<Noticia>(ordennoticias);



            IsRunning = false;

        }

        ///<summary>
        ///Comando de Refesh
        ///</summary>
        public ICommand RefreshCommand
        {
            get
            {
                // A new RelayCommand is built on each read; executing it calls GetNoticia without
                // awaiting it.
                return new RelayCommand(GetNoticia);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        bool isRun;
        ObservableCollection<Noticia> _NoticiasNovedadesLista;


        //ListView Activity Indicator
        ///<summary>
        ///Propierdad para "IsRunning" Activity Indicator
        ///</summary>
        public bool IsRunning
        {
            get
            {
                return isRun;
            }

            set
            {
                if (isRun != value)
                {
                    isRun = value;
                }

                if (PropertyChanged != null)
                    PropertyChanged.Invoke(this, new
                    PropertyChangedEventArgs("IsRunning"));
            }
        }

        ///<summary>
        ///Propierdad con la lista de noticias/novedades
        ///</summary>
        public ObservableCollection<Noticia> NoticiasNovedadesLista
        {
            get
            {
                return _NoticiasNovedadesLista;
            }
            set
            {
                if (_NoticiasNovedadesLista != value)
                {
                    _NoticiasNovedadesLista = value;
                }

                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("NoticiasNovedadesLista"));
                }
            }
        }

        ///<summary>
        ///Comando para abrir la noticia/novedad seleccionada
        ///</summary>
        public ICommand NoticiaNovedadCommand
        {
            get
            {
                return new RelayCommand<Noticia>(NoticiaNovedad);
            }
        }

        bool _navegado;

        private async void NoticiaNovedad(Noticia noticia)
        {
            // _navegado stops a second tap from starting another navigation while the first is
            // still awaited; it is cleared only after NavigateParameter completes.
            if(_navegado)
            {
                return;
            }

            _navegado = true;

            await navigationService.NavigateParameter("NoticiaNovedadPage", noticia);

            _navegado = false;

            // La página abierta marcó el mensaje como leído: se vuelve a pintar la lista.
            NoticiasNovedadesLista = new ObservableCollection<Noticia>(NoticiasNovedadesLista);
        }


        public ICommand BorrarInboxCommand
        {
            get
            {
                return new RelayCommand<Noticia>(BorrarInbox);
            }
        }

        ///<summary>
        ///Comando de Botón derecho para eliminar del Inbox
        ///</summary>
        private async void BorrarInbox(Noticia noticia)
        {
            var anwser = await Application.Current.MainPage.DisplayAlert("Confirmación", "¿Está seguro de eliminar la notificación?", "Aceptar", "Cancelar");
            if (anwser)
            {
                // The service call is awaited first; the local row and the list entry are removed
                // only after it returns.
                await apiService.BorrarNoticia(noticia.id_Noticias.ToString());

                dbser.DeleteNoticia(noticia);

                // Matching by id removes the list entry with that id, whichever instance the
                // command passed in.
                NoticiasNovedadesLista.Remove(NoticiasNovedadesLista.Where(i => i.id_Noticias == noticia.id_Noticias).FirstOrDefault());
                SinNoticias = NoticiasNovedadesLista.Count == 0;
            }
        }
    }
}
