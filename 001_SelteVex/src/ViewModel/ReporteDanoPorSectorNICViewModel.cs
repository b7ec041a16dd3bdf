using SelteVex.Enum;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Reporte de daño de un sector por póliza: lo mismo que el de vivienda, con origen SECTOR.
    /// </summary>
    public class ReporteDanoPorSectorNICViewModel : ReporteDanoNICViewModel
    {
        public ReporteDanoPorSectorNICViewModel() : base(OrigenDano.SECTOR)
        {
        }
    }
}
