using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Mapa de puntos: el renderer dibuja CustomPins con su icono y pasa cada toque del mapa a OnTap.
    /// </summary>
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; } = new List<CustomPin>();

        /// <summary>
        /// Último punto tocado; "Buscar en esta área" busca alrededor de él.
        /// </summary>
        public Position CurrentMapPosition { get; set; }

        public void OnTap(Position position)
        {
            CurrentMapPosition = position;
        }
    }
}
