// Stands in for Unity's Debug (the console: one line each on standard output, prefixed by the level),
// Gizmos (editor drawing: nothing to do headless) and ScreenCapture (writes a PNG of the screen's
// size; nothing is drawn, so it is black).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);

        public static void LogException(Exception exception)
        {
            string at = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception", $"{exception.GetType().Name}: {exception.Message}" + (at == null ? "" : " (" + at + ")"));
        }

        static void Write(string level, object message) =>
            Console.Out.WriteLine($"[{level}] " + (message?.ToString() ?? "Null").Replace("\r\n", "\n").Replace("\n", " | "));
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            int width = Screen.width, height = Screen.height;
            // 8-bit RGB rows, each after its filter byte (0), all black, in a zlib stream.
            var rows = new byte[(width * 3 + 1) * height];
            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (var deflate = new DeflateStream(zlib, CompressionLevel.Optimal, true)) deflate.Write(rows, 0, rows.Length);
            uint a = 1, b = 0;
            foreach (byte x in rows) { a = (a + x) % 65521; b = (b + a) % 65521; }
            Write(zlib, b << 16 | a);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            Write(header, (uint)width);
            Write(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", zlib.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(filename, png.ToArray());
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            Write(png, (uint)data.Length);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
            data.CopyTo(typeAndData, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in typeAndData)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Write(png, ~crc);
        }

        static void Write(Stream stream, uint value) =>
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
    }
}
