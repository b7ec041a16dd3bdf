// Stand-in for the SMS and e-mail gateways (sign-in services, not reachable here): a message "sent"
// is printed on the server's console.
namespace SelteVex.Server
{
    public static class Gateway
    {
        public static void Enviar(string destino, string texto)
        {
            Console.Out.WriteLine("SMS to " + destino + ": " + texto);
            Console.Out.Flush();
        }
    }
}
