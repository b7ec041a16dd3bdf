// Stand-in for the water utility's web services (not reachable here): starts the server stand-in.
// Dirección en SELTEVEX_SERVER_URL (por omisión http://127.0.0.1:5080/); solo 127.0.0.1.
namespace SelteVex.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("SELTEVEX_SERVER_URL");
            if (string.IsNullOrWhiteSpace(url))
            {
                url = "http://127.0.0.1:5080/";
            }

            var app = ServerApp.Build(url);
            app.Start();
            Console.Out.WriteLine("Servidor de prueba escuchando en " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }
}
