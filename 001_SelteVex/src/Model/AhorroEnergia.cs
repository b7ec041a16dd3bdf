/*
 * A plain data holder of six string properties: a title, an image name and four description texts,
 * with no logic.
 */
namespace SelteVex.Model
{
    public class AhorroEnergia
    {
        public string Title { get; set; }

        public string ImageName { get; set; }

        public string Description { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        public string Description3 { get; set; }

        
    }
}
