/*
 * Base for paged lists: it starts on page 1 with 5 rows per page, and the subclass's
 * FiltrarFacturasPoliza loads whatever page Pagina names. ControlarPaginacion, given a loaded
 * page, derives Previous, Next and SinRegistros from Pagina and the total row count carried by the
 * first item. The two page commands move Pagina by one and reload, and Next stays false, which
 * blocks NextPage, until ControlarPaginacion has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace SelteVex.Tools
{
    /// <summary>
    /// Base de las listas paginadas (facturas, mis reportes): cinco registros por página desde la
    /// primera, las flechas Previous y Next, y SinRegistros; FiltrarFacturasPoliza consulta la página
    /// actual.
    /// </summary>
    public abstract class PaginadoViewModel : BaseViewModel
    {
        protected PaginadoViewModel()
        {
            Pagina = 1;
            Registros = 5;
        }

        private short _Pagina;
        public short Pagina
        {
            get { return _Pagina; }
            set { SetValue(ref _Pagina, value); }
        }

        private short _Registros;
        public short Registros
        {
            get { return _Registros; }
            set { SetValue(ref _Registros, value); }
        }

        private bool _Previous;
        public bool Previous
        {
            get { return _Previous; }
            set { SetValue(ref _Previous, value); }
        }

        private bool _Next;
        public bool Next
        {
            get { return _Next; }
            set { SetValue(ref _Next, value); }
        }

        private bool _SinRegistros;
        public bool SinRegistros
        {
            get { return _SinRegistros; }
            set { SetValue(ref _SinRegistros, value); }
        }

        public ICommand PreviousPageCommand
        {
            get { return new RelayCommand(PreviousPage); }
        }

        public ICommand NextPageCommand
        {
            get { return new RelayCommand(NextPage); }
        }

        public abstract void FiltrarFacturasPoliza();

        /// <summary>
        /// Previous y Next según la página y el total de filas que trae el primer elemento;
        /// SinRegistros sin elementos.
        /// </summary>
        protected void ControlarPaginacion<T>(IList<T> elementos, Func<T, double> totalFilas)
        {
            // Previous depends only on the page number, so it is set even when the page came back
            // empty.
            Previous = Pagina > 1;
            if (elementos.Count != 0)
            {
                // The total is read from the first item only, and the division is done in double
                // because totalFilas returns double. For example, 12 rows with Registros 5 give
                // 2.4, which rounds up to 3 pages, so Next is true on pages 1 and 2 and false on
                // page 3.
                var totalPaginas = Math.Ceiling(totalFilas(elementos.First()) / Registros);
                Next = Pagina < totalPaginas;
                SinRegistros = false;
            }
            else
            {
                Next = false;
                SinRegistros = true;
            }
        }

        private void PreviousPage()
        {
            if (Pagina > 1)
            {
                Pagina -= 1;
                FiltrarFacturasPoliza();
            }
        }

        private void NextPage()
        {
            // This checks the stored Next flag instead of recomputing it, so it reflects the last
            // ControlarPaginacion call.
            if (Next)
            {
                Pagina += 1;
                FiltrarFacturasPoliza();
            }
        }
    }
}
