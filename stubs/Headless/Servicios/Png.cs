// Part of the IBarcodeService stand-in: writes 32-bit BGRA pixels (ZXing's PixelData) as an RGBA PNG
// file: signature, IHDR, one zlib-compressed IDAT, IEND, each chunk with its CRC-32.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SelteVex.Headless.Servicios
{
    internal static class Png
    {
        static readonly byte[] Firma = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static readonly uint[] TablaCrc = CrearTabla();

        public static void Escribir(Stream destino, int ancho, int alto, byte[] bgra)
        {
            if (bgra.Length < ancho * alto * 4)
                throw new ArgumentException("expected 4 bytes a pixel (BGRA)", nameof(bgra));
            destino.Write(Firma, 0, Firma.Length);

            var cabecera = new byte[13];
            EnteroGrande(cabecera, 0, (uint)ancho);
            EnteroGrande(cabecera, 4, (uint)alto);
            cabecera[8] = 8;  // bits a channel
            cabecera[9] = 6;  // RGBA
            cabecera[10] = 0; // deflate
            cabecera[11] = 0; // adaptive filtering
            cabecera[12] = 0; // no interlace
            Trozo(destino, "IHDR", cabecera);

            byte[] datos;
            using (var comprimido = new MemoryStream())
            {
                using (var zlib = new ZLibStream(comprimido, CompressionLevel.Optimal, leaveOpen: true))
                {
                    var fila = new byte[1 + ancho * 4];
                    for (int y = 0; y < alto; y++)
                    {
                        fila[0] = 0; // filter: none
                        for (int x = 0; x < ancho; x++)
                        {
                            int o = (y * ancho + x) * 4;
                            int d = 1 + x * 4;
                            fila[d] = bgra[o + 2];
                            fila[d + 1] = bgra[o + 1];
                            fila[d + 2] = bgra[o];
                            fila[d + 3] = bgra[o + 3];
                        }
                        zlib.Write(fila, 0, fila.Length);
                    }
                }
                datos = comprimido.ToArray();
            }
            Trozo(destino, "IDAT", datos);
            Trozo(destino, "IEND", new byte[0]);
        }

        static void Trozo(Stream destino, string tipo, byte[] datos)
        {
            var largo = new byte[4];
            EnteroGrande(largo, 0, (uint)datos.Length);
            destino.Write(largo, 0, 4);
            var nombre = Encoding.ASCII.GetBytes(tipo);
            destino.Write(nombre, 0, 4);
            destino.Write(datos, 0, datos.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, nombre);
            crc = Crc(crc, datos);
            var suma = new byte[4];
            EnteroGrande(suma, 0, crc ^ 0xFFFFFFFF);
            destino.Write(suma, 0, 4);
        }

        static uint Crc(uint crc, byte[] datos)
        {
            foreach (var b in datos)
                crc = TablaCrc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static uint[] CrearTabla()
        {
            var tabla = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                tabla[n] = c;
            }
            return tabla;
        }

        static void EnteroGrande(byte[] destino, int desde, uint valor)
        {
            destino[desde] = (byte)(valor >> 24);
            destino[desde + 1] = (byte)(valor >> 16);
            destino[desde + 2] = (byte)(valor >> 8);
            destino[desde + 3] = (byte)valor;
        }
    }
}
