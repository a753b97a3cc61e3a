// Stand-in for UnityEngine.Texture2D: a blank image of a size; nothing is rendered, so its pixels stay black, and it encodes to a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static uint[] s_crcTable;

        public Texture2D(int p_width, int p_height, TextureFormat p_format, bool p_mipChain)
        {
            width = p_width;
            height = p_height;
        }

        /// <summary>Nothing is rendered, so there is nothing to read: the pixels stay blank.</summary>
        public void ReadPixels(Rect p_source, int p_destX, int p_destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>A PNG of the texture's size, 8-bit RGB, every pixel black.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(png, "IHDR", header);

            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                // Each row is a filter byte (0, none) and three bytes a pixel, all zero.
                byte[] row = new byte[1 + 3 * width];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void WriteChunk(Stream p_png, string p_type, byte[] p_data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)p_data.Length);
            p_png.Write(length);
            byte[] typeAndData = new byte[4 + p_data.Length];
            Encoding.ASCII.GetBytes(p_type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(p_data, 0, typeAndData, 4, p_data.Length);
            p_png.Write(typeAndData);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            p_png.Write(crc);
        }

        private static void WriteBigEndian(byte[] p_buffer, int p_offset, uint p_value)
        {
            p_buffer[p_offset] = (byte)(p_value >> 24);
            p_buffer[p_offset + 1] = (byte)(p_value >> 16);
            p_buffer[p_offset + 2] = (byte)(p_value >> 8);
            p_buffer[p_offset + 3] = (byte)p_value;
        }

        /// <summary>The CRC-32 that PNG chunks end with.</summary>
        private static uint Crc32(byte[] p_bytes)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in p_bytes)
            {
                crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
