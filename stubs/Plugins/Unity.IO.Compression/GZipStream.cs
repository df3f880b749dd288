// Stand-in for the parts of Unity.IO.Compression (Hitcents' port of .NET's System.IO.Compression for Unity) that
// are not in src/: CompressionMode and GZipStream, handed on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
	public enum CompressionMode { Decompress = 0, Compress = 1 }

	public class GZipStream : System.IO.Compression.GZipStream
	{
		public GZipStream(Stream stream, CompressionMode mode) : base(stream, (System.IO.Compression.CompressionMode)mode) { }
	}
}
