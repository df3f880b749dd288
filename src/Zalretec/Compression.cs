/*
 * Converts text to a Base64 string of its gzip-compressed UTF-8 bytes, and back again.
 */
using System;
using System.IO;
using Unity.IO.Compression;
using System.Linq;
using System.Text;

namespace Zalretec
{
    public class Compression
    {
        public static string CompressBase64(string input)
        {
            var inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
            using (var outputStream = new MemoryStream())
            {
                // The gzip stream is disposed before outputStream is read, because disposing
                // writes its remaining data and footer; reading inside the using would give
                // truncated output.
                using (var gZipStream = new GZipStream(outputStream, CompressionMode.Compress))
                    gZipStream.Write(inputBytes, 0, inputBytes.Length);

                inputBytes = outputStream.ToArray();
            }
            return System.Convert.ToBase64String(inputBytes);
        }

        public static string DecompressBase64(string input)
        {
            // FromBase64String throws on text that is not valid Base64.
            var inputBytes = System.Convert.FromBase64String(input);
            var memoryStream = new MemoryStream(inputBytes);

            using(GZipStream zstream = new GZipStream(memoryStream, CompressionMode.Decompress))
            {
                const int size = 4096;
                byte[] buffer = new byte[size];

                using (MemoryStream ms = new MemoryStream())
                {
                    int count = 0;
                    do
                    {
                        // Reads in 4096-byte chunks until Read returns 0, so output of any length
                        // is collected.
                        count = zstream.Read(buffer, 0, size);
                        if (count > 0)
                        {
                            ms.Write(buffer, 0, count);
                        }
                    } while (count > 0);
                    inputBytes = ms.ToArray();
                }

            }
            
            return System.Text.Encoding.UTF8.GetString(inputBytes);
        }
    }

}
