namespace SelteVex.Clases
{
    /// <summary>
    /// Iconos de los tipos y estados de los documentos, en Base64. Aquí son imágenes en blanco de
    /// un píxel (marcadores): las de la aplicación publicada no están en el código.
    /// </summary>
    public static class Base64StringImages
    {
        private const string Blanco = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        //Tipos de documentos
        public static string FacturaCorriente = Blanco;
        public static string CuentaAgrupada = Blanco;
        public static string ReciboDeCaja = Blanco;
        public static string Mora = Blanco;

        //Estados de los documentos
        public static string CuponDePago = Blanco;
        public static string DocumentoPorPagar = Blanco;
        public static string DocumentoNoPagable = Blanco;
        public static string DocumentoPagado = Blanco;
        public static string PagoEnProceso = Blanco;
        public static string PagoBloqueado = Blanco;
    }
}
