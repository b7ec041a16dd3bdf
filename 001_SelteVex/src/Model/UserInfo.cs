/*
 * Groups a user's identification number and type, email, first and last name, address and phone,
 * all kept as strings.
 */
namespace SelteVex.Model
{
    public class UserInfo
    {        
        public string num_identificacion { get; set; }
        public string correo { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string tipo_identificacion { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
    }
}
