// Stand-in for the LZMA SDK's SevenZipHelper, which no registry serves: it reads the .lzma format
// (5 property bytes, an 8-byte little-endian size, then the data) through the SharpCompress package.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public static class SevenZipHelper
    {
        public static Stream Decompress(Stream input)
        {
            BinaryReader reader = new BinaryReader(input);
            byte[] properties = reader.ReadBytes(5);
            long outputSize = reader.ReadInt64();
            MemoryStream output = new MemoryStream();
            using (LzmaStream lzma = new LzmaStream(properties, input, input.Length - 13, outputSize))
            {
                lzma.CopyTo(output);
            }
            output.Position = 0;
            return output;
        }
    }
}
