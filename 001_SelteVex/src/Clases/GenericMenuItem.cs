namespace SelteVex.Clases
{
    /// <summary>
    /// Fila de menú o de filtro: texto e imagen; Seleccionado es el interruptor de las páginas de filtros.
    /// </summary>
    public class GenericMenuItem
    {
        public string texto { get; set; }
        public string imagen { get; set; }
        public bool Seleccionado { get; set; }
    }
}
