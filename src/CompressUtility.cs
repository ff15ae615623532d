/*
 * Copies a file through an LZ4 frame stream and back, both ways by SerializeUtility.CopyStream;
 * the output file is overwritten, and disposing each LZ4 stream also closes the file it wraps.
 */
using System.IO;
using K4os.Compression.LZ4.Streams;

/// <summary>
/// Turns a file into an LZ4 stream file and back.
/// </summary>
public class CompressUtility
{
    public static void CompressFile(string inFile, string outFile)
    {
        using (var input = File.OpenRead(inFile))
        using (var output = LZ4Stream.Encode(File.Create(outFile)))
        {
            SerializeUtility.CopyStream(input, output);
        }
    }

    public static void DecompressFile(string inFile, string outFile)
    {
        using (var input = LZ4Stream.Decode(File.OpenRead(inFile)))
        using (var output = File.Create(outFile))
        {
            SerializeUtility.CopyStream(input, output);
        }
    }
}
