/*
 * Passes one file through SharpCompress's LZMA stream in either direction, writing or reading the
 * 13-byte header before the data.
 */
using System.IO;
using SharpCompress.Compressors.LZMA;

/// <summary>
/// LZMA files in the usual .lzma layout: 5 property bytes, the uncompressed size as 8 bytes
/// little-endian, the stream; SharpCompress does the coding.
/// </summary>
public class CompressAndDecompress
{
    public static void CompressFileLZMA(string inFile, string outFile)
    {
        using (FileStream input = File.OpenRead(inFile))
        using (BinaryWriter output = new BinaryWriter(File.Create(outFile)))
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, output.BaseStream))
        {
            // The header is written before any compressed bytes. Disposing the inner LzmaStream
            // first flushes its data before the file closes.
            output.Write(lzma.Properties);
            output.Write(input.Length);
            input.CopyTo(lzma);
        }
    }

    public static void DecompressFileLZMA(string inFile, string outFile)
    {
        using (BinaryReader input = new BinaryReader(File.OpenRead(inFile)))
        using (FileStream output = File.Create(outFile))
        {
            byte[] properties = input.ReadBytes(5);
            long size = input.ReadInt64();
            // An empty original leaves the output file created but empty.
            if (size == 0)
            {
                return;
            }
            // Subtracting the 13 header bytes from the file length gives the compressed size.
            using (LzmaStream lzma = new LzmaStream(properties, input.BaseStream, input.BaseStream.Length - 13, size))
            {
                lzma.CopyTo(output);
            }
        }
    }
}
