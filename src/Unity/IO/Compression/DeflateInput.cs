namespace Unity.IO.Compression
{
    // the bytes still to be compressed: Count bytes of Buffer from StartIndex
    internal class DeflateInput
    {
        internal byte[] Buffer { get; set; }

        internal int Count { get; set; }

        internal int StartIndex { get; set; }

        internal void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
