using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Lista de noticias de uno o más tipos (cd_TipoNoticia): las trae del servicio, las guarda en
    /// el dispositivo (donde queda la marca de leída) y las muestra de la más nueva a la más vieja.
    /// </summary>
    public class NoticiasTipoViewModel : INotifyPropertyChanged
    {
        readonly string[] tipos;
        NavigationService navigationService;
        ApiService apiService;
        DataBaseService dbser;

        public event PropertyChangedEventHandler PropertyChanged;

        public NoticiasTipoViewModel(params string[] tipos)
        {
            this.tipos = tipos;
            navigationService = new NavigationService();
            apiService = new ApiService();
            dbser = new DataBaseService();
        }

        bool _SinNoticias;
        public bool SinNoticias
        {
            get { return _SinNoticias; }
            set { _SinNoticias = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SinNoticias))); }
        }

        bool isRun;
        public bool IsRunning
        {
            get { return isRun; }
            set { isRun = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning))); }
        }

        ObservableCollection<Noticia> _NoticiasNovedadesLista;
        public ObservableCollection<Noticia> NoticiasNovedadesLista
        {
            get { return _NoticiasNovedadesLista; }
            set { _NoticiasNovedadesLista = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NoticiasNovedadesLista))); }
        }

        public ICommand RefreshCommand
        {
            get { return new RelayCommand(GetNoticia); }
        }

        public ICommand NoticiaNovedadCommand
        {
            get { return new RelayCommand<Noticia>(NoticiaNovedad); }
        }

        ///<summary>
        ///Trae las noticias del servicio y las concilia con las guardadas; sin conexión muestra las guardadas.
        ///</summary>
        public async void GetNoticia()
        {
            IsRunning = true;

            List<Noticia> noticias = new List<Noticia>();
            try
            {
                foreach (var tipo in tipos)
                {
                    noticias.AddRange(await apiService.GetNoticias(App.NumeroCelular, tipo));
                }
            }
            catch (Exception)
            {
                noticias = null;
            }

            // Sin await desde aquí: otra carga no puede intercalarse entre la lectura y la escritura.
            if (noticias != null)
            {
                var vigentes = noticias.Where(n => n.ind_Activo && !n.ind_Eliminado).ToList();
                var guardadas = Guardadas();
                foreach (var guardada in guardadas.Where(g => !vigentes.Any(n => n.id_Noticias == g.id_Noticias)))
                {
                    dbser.DeleteNoticia(guardada);
                }
                foreach (var noticia in vigentes)
                {
                    var guardada = guardadas.FirstOrDefault(g => g.id_Noticias == noticia.id_Noticias);
                    if (guardada == null)
                    {
                        dbser.InsertNoticias(noticia);
                    }
                    else
                    {
                        noticia.leida = guardada.leida;
                        dbser.UpdateNoticias(noticia);
                    }
                }
            }

            NoticiasNovedadesLista = new ObservableCollection<Noticia>(Guardadas().OrderByDescending(n => n.dt_Modificado));
            SinNoticias = NoticiasNovedadesLista.Count == 0;
            IsRunning = false;
        }

        List<Noticia> Guardadas()
        {
            return dbser.GetNoticiasAll().Where(n => tipos.Contains(n.cd_TipoNoticia)).ToList();
        }

        bool _navegado;

        private async void NoticiaNovedad(Noticia noticia)
        {
            if (_navegado || noticia == null)
            {
                return;
            }

            _navegado = true;
            await navigationService.NavigateParameter("NoticiaNovedadPage", noticia);
            _navegado = false;

            // La página abierta marcó la noticia como leída: se vuelve a pintar la lista.
            NoticiasNovedadesLista = new ObservableCollection<Noticia>(NoticiasNovedadesLista);
        }
    }
}
