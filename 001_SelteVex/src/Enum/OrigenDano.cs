namespace SelteVex.Enum
{
    /// <summary>
    /// Alcance del daño reportado: una vivienda o un sector (cuadra, barrio). Se guarda en
    /// App.OrigenDano con su nombre.
    /// </summary>
    public enum OrigenDano
    {
        VIVIENDA,
        SECTOR
    }
}
