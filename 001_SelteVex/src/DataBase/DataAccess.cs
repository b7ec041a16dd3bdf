using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelteVex.Interfaces;
using SelteVex.Model;
using SQLite;
using Xamarin.Forms;

namespace SelteVex.DataBase
{
    /// <summary>
    /// Base de datos local (SQLite) en la carpeta que da la plataforma (IConfig.DirectoryDB).
    /// </summary>
    public class DataAccess
    {
        //Tipos de noticia del servicio: un solo sitio para los tres códigos
        public const string TipoOtrasNoticias = "1";
        public const string TipoInbox = "2";
        public const string TipoBoletinesPrensa = "3";

        public const string NombreBaseDatos = "SelteVex.db3";

        private readonly SQLiteConnection connection;

        public DataAccess()
        {
            var config = DependencyService.Get<IConfig>();
            connection = new SQLiteConnection(Path.Combine(config.DirectoryDB, NombreBaseDatos));
            connection.CreateTable<Usuario>();
            connection.CreateTable<CodigoValidacion>();
            connection.CreateTable<ValidarCodigo>();
            connection.CreateTable<TokenHub>();
            connection.CreateTable<FechaSync>();
            connection.CreateTable<Noticia>();
        }

        public List<Usuario> GetListUsuario()
        {
            return connection.Table<Usuario>().ToList();
        }

        public int InsertarUsuario(Usuario usuario)
        {
            return connection.Insert(usuario);
        }

        public int InsertarFechaAsync(FechaSync fechaSync)
        {
            return connection.Insert(fechaSync);
        }

        public FechaSync GetFechaAsync()
        {
            return connection.Table<FechaSync>().OrderByDescending(f => f.Id).FirstOrDefault();
        }

        public void Insert<T>(T item)
        {
            connection.Insert(item);
        }

        public void Delete<T>(T item)
        {
            connection.Delete(item);
        }

        public void Update<T>(T item)
        {
            connection.Update(item);
        }

        public int InsertCodigoValidacion(CodigoValidacion codigo)
        {
            return connection.Insert(codigo);
        }

        public int InsertarValidarCodigo(ValidarCodigo validarCodigo)
        {
            return connection.Insert(validarCodigo);
        }

        public int InsertTokenHub(TokenHub token)
        {
            return connection.Insert(token);
        }

        public TokenHub GetToken()
        {
            return connection.Table<TokenHub>().OrderByDescending(t => t.Id).FirstOrDefault();
        }

        /// <summary>
        /// El último código guardado; null cuando no hay ninguno.
        /// </summary>
        public CodigoValidacion GetValidation()
        {
            return connection.Table<CodigoValidacion>().OrderByDescending(c => c.Id).FirstOrDefault();
        }

        public ValidarCodigo GetValidarCodigo()
        {
            return connection.Table<ValidarCodigo>().OrderByDescending(c => c.Id).FirstOrDefault();
        }

        /// <summary>
        /// Olvida al usuario del dispositivo (cerrar sesión): sus datos, sus códigos de validación y
        /// sus mensajes (Inbox).
        /// </summary>
        public void EliminarUsuarioLocal()
        {
            connection.DeleteAll<Usuario>();
            connection.DeleteAll<CodigoValidacion>();
            connection.DeleteAll<ValidarCodigo>();
            connection.Execute("DELETE FROM Noticia WHERE cd_TipoNoticia = ?", TipoInbox);
        }

        public List<Noticia> GetNoticias()
        {
            return connection.Table<Noticia>().ToList();
        }

        private List<Noticia> NoticiasDeTipo(string tipo, bool? leida = null)
        {
            if (leida == null)
            {
                return connection.Query<Noticia>("SELECT * FROM Noticia WHERE cd_TipoNoticia = ?", tipo);
            }
            return connection.Query<Noticia>("SELECT * FROM Noticia WHERE cd_TipoNoticia = ? AND leida = ?", tipo, leida.Value);
        }

        private void ActualizarNoticiasEliminadas(string tipo)
        {
            connection.Execute("DELETE FROM Noticia WHERE cd_TipoNoticia = ? AND ind_Eliminado = ?", tipo, true);
        }

        public List<Noticia> GetInboxAll() => NoticiasDeTipo(TipoInbox);
        public List<Noticia> GetInbox() => NoticiasDeTipo(TipoInbox, false);
        public List<Noticia> GetInboxLeidos() => NoticiasDeTipo(TipoInbox, true);

        public List<Noticia> GetOtrasNoticiasAll() => NoticiasDeTipo(TipoOtrasNoticias);
        public List<Noticia> GetOtrasNoticias() => NoticiasDeTipo(TipoOtrasNoticias, false);
        public List<Noticia> GetOtrasNoticiasLeidas() => NoticiasDeTipo(TipoOtrasNoticias, true);

        public List<Noticia> GetBoletinesPrensaAll() => NoticiasDeTipo(TipoBoletinesPrensa);
        public List<Noticia> GetBoletinesPrensa() => NoticiasDeTipo(TipoBoletinesPrensa, false);
        public List<Noticia> GetBoletinesPrensaLeidos() => NoticiasDeTipo(TipoBoletinesPrensa, true);

        public void ActualizarNoticiasEliminadasInbox() => ActualizarNoticiasEliminadas(TipoInbox);
        public void ActualizarNoticiasEliminadasOtrasNoticias() => ActualizarNoticiasEliminadas(TipoOtrasNoticias);
        public void ActualizarNoticiasEliminadasBoletinesPrensa() => ActualizarNoticiasEliminadas(TipoBoletinesPrensa);
    }
}
