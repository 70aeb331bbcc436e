// Stands in for UnityEngine.Texture2D: keeps its size, format and the image bytes it was given; PNG out is those bytes or a blank image of its size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        byte[] image;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width;
            h = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        static Texture2D black, white;
        public static Texture2D blackTexture { get { return black ?? (black = new Texture2D(4, 4) { name = "blackTexture" }); } }
        public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "whiteTexture" }); } }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        /// <summary>
        /// Unlike Unity, no pixels are decoded: only width and height are read from a PNG IHDR or
        /// JPEG start-of-frame header, and the bytes are kept as given.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = BigEndian(data, 16);
                h = BigEndian(data, 20);
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = (data[i + 5] << 8) | data[i + 6];
                        w = (data[i + 7] << 8) | data[i + 8];
                        break;
                    }
                    i += 2 + len;
                }
            }
            else return false;
            image = data;
            return true;
        }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            w = width;
            h = height;
            image = null;
            return true;
        }

        /// <summary>
        /// Unlike Unity, no pixels are copied from the render target; the kept image is only
        /// dropped, so EncodeToPNG then gives a blank one.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { image = null; }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { image = null; }

        /// <summary>
        /// A JPEG loaded here comes back as a blank PNG, not as its picture.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            if (image != null && image[0] == 0x89) return image;
            return BlankPng(Math.Max(w, 1), Math.Max(h, 1));
        }

        static byte[] BlankPng(int width, int height)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, width);
            PutBigEndian(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            var raw = new byte[(width * 4 + 1) * height];
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4];
            PutBigEndian(head, 0, data.Length);
            s.Write(head, 0, 4);
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            PutBigEndian(head, 0, (int)~crc);
            s.Write(head, 0, 4);
        }
    }
}
