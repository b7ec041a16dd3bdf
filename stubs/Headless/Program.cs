// Stand-in for the Android launcher: starts SelteVex on the headless platform and reads renderer
// commands from stdin, one a line (so a run can be scripted), printing the screen after each, until
// quit or the end of the input. Settings: see Ajustes (SELTEVEX_* environment variables).
using System;
using SelteVex.Headless.Pantalla;

namespace SelteVex.Headless
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var salida = Console.Out;
            HeadlessHost host;
            try
            {
                host = HeadlessHost.Start(Ajustes.Servidor, Ajustes.Datos, salida);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return 1;
            }

            using (host)
            {
                salida.Write(host.Screen());
                string linea;
                while ((linea = Console.In.ReadLine()) != null)
                {
                    linea = linea.Trim();
                    if (linea.Length == 0 || linea.StartsWith("#"))
                        continue;
                    if (Console.IsInputRedirected)
                        salida.WriteLine("> " + linea);
                    if (linea == "quit")
                        break;
                    if (linea == "help")
                    {
                        salida.WriteLine(Renderizador.Ayuda);
                        continue;
                    }
                    try
                    {
                        salida.Write(host.Command(linea));
                    }
                    catch (ArgumentException ex)
                    {
                        salida.WriteLine("? " + ex.Message);
                    }
                }
            }
            return 0;
        }
    }
}
