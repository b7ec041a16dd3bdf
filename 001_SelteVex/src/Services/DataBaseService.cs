/*
 * Acts as a thin service layer over one DataAccess instance, created in the constructor and shared
 * by every method of the object. Most methods pass their call straight through to that instance,
 * covering users, the sync date, validation codes, the hub token and the news lists. Only
 * GetUsuario and the insert wrappers add their own logic: GetUsuario handles missing users, and
 * InsertValidation turns a void insert into a numeric result. Exceptions from the data layer are
 * never caught and kept; they reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelteVex.DataBase;
using SelteVex.Model;

namespace SelteVex.Services
{
    public class DataBaseService
    {
        DataAccess db;
        public DataBaseService()
        {
            db = new DataAccess();
        }


        /// <summary>
        /// An empty nic, a null nic (Convert.ToInt32 turns a null string into 0) or "0" returns the
        /// first stored user. Otherwise the text is parsed and matched on NIC; for example, "123"
        /// returns the user whose NIC is 123. Text that is not numeric makes Convert.ToInt32 throw.
        /// If nothing is found, a new empty Usuario comes back instead of null.
        /// </summary>
        public Usuario GetUsuario(string nic = "")
        {
            int Nic = nic == "" ? 0 : Convert.ToInt32(nic);

            Usuario user = new Usuario();

            if (Nic != 0)
            {
                user = db.GetListUsuario().Where(u => u.NIC == Nic).FirstOrDefault();
            }
            else
            {
                if (db.GetListUsuario().Count > 0)
                {
                    user = db.GetListUsuario()[0];
                }
            }

            // FirstOrDefault yields null when no NIC matches, so this check replaces that null
            // with a blank user and callers never get null.
            if (user == null)
            {
                user = new Usuario();
            }

            return user;
        }

        public int InsertUsuario(Usuario user)
        {
            int resp = 0;
            try
            {
                resp = db.InsertarUsuario(user);
            }
            catch (Exception)
            {

                // Rethrowing keeps the original exception and stack, so a failed insert reaches
                // the caller and is not reported as 0.
                throw;
            }

            return resp;
        }

        public int InsertFechaAsync(FechaSync fechaAsync)
        {
            int resp = 0;
            try
            {
                resp = db.InsertarFechaAsync(fechaAsync);
            }
            catch (Exception)
            {

                throw;
            }

            return resp;
        }

        public List<Noticia> GetBoletinesPrensaLeidos()
        {
            return db.GetBoletinesPrensaLeidos();
        }

        public int InsertValidation(CodigoValidacion codigo)
        {
            int resp = 0;
            try
            {
                // The generic Insert returns nothing here, so the method reports 1 only when this
                // call completes without throwing.
                db.Insert<CodigoValidacion>(codigo);
                resp = 1;
            }
            catch (Exception)
            {

                throw;
            }

            return resp;
        }

        public int InsertCodigoValidacion(CodigoValidacion validarCodigo)
        {
            return db.InsertCodigoValidacion(validarCodigo);
        }

        public int InsertValidarCodigo(ValidarCodigo validarCodigo)
        {
            return db.InsertarValidarCodigo(validarCodigo);
        }

        public int InsertTokenHub(TokenHub token)
        {
            return db.InsertTokenHub(token);
        }

        public TokenHub GetTokenHub()
        {
            return db.GetToken();
        }

        public CodigoValidacion GetCodigoValidacion()
        {
            return db.GetValidation();
        }

        public ValidarCodigo GetValidarCodigo()
        {
            return db.GetValidarCodigo();
        }

        public void InsertNoticias(Noticia noticia)
        {
            db.Insert<Noticia>(noticia);
        }

        public void DeleteNoticia(Noticia noticia)
        {
            db.Delete<Noticia>(noticia);
        }
        public void UpdateNoticias(Noticia noticia)
        {
            db.Update<Noticia>(noticia);
        }
        /// <summary>
        /// Returns the same list as GetNoticiasAll, since both call db.GetNoticias.
        /// </summary>
        public List<Noticia> GetNoticiasToCount()
        {
            return db.GetNoticias();
        }
        public List<Noticia> GetNoticiasAll()
        {
            return db.GetNoticias();
        }

        public FechaSync GetFechaAsync()
        {
            return db.GetFechaAsync();
        }

        public List<Noticia> GetBoletinesPrensaAll()
        {
            return db.GetBoletinesPrensaAll();
        }

        public List<Noticia> GetBoletinesPrensa()
        {
            return db.GetBoletinesPrensa();
        }

        public List<Noticia> GetInboxAll()
        {
            return db.GetInboxAll();
        }

        public List<Noticia> GetInbox()
        {
            return db.GetInbox();
        }

        public List<Noticia> GetInboxLeidos()
        {
            return db.GetInboxLeidos();
        }

        public List<Noticia> GetOtrasNoticias()
        {
            return db.GetOtrasNoticias();
        }

        public List<Noticia> GetOtrasNoticiasAll()
        {
            return db.GetOtrasNoticiasAll();
        }

        public List<Noticia> GetOtrasNoticiasLeidas()
        {
            return db.GetOtrasNoticiasLeidas();
        }

        public void ActualizarNoticiasEliminadasBoletinesPrensa()
        {
            db.ActualizarNoticiasEliminadasBoletinesPrensa();
        }

        public void ActualizarNoticiasEliminadasInbox()
        {
            db.ActualizarNoticiasEliminadasInbox();
        }

        public void ActualizarNoticiasEliminadasOtrasNoticias()
        {
            db.ActualizarNoticiasEliminadasOtrasNoticias();
        }
    }
}
