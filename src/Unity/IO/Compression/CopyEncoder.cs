/*
 * Emits one Deflate stored block: a 3-bit header whose low bit marks the final block, padding to a
 * byte boundary, LEN and its one's complement NLEN, then up to count raw bytes from the input,
 * which is advanced by the same amount. A null input yields an empty block with LEN 0.
 */
using System;
namespace Unity.IO.Compression
{    
    internal class CopyEncoder
    {
        private const int PaddingSize = 5;
        
		private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder()
		{
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int count =0;
            if(input!=null){
                // count fits both what the input holds and the room left in output after the
                // reserved padding, and is then capped at 65531.
                count = Math.Min(input.Count, output.FreeBytes - CopyEncoder.PaddingSize - output.BitsInBuffer);
				if(count > (CopyEncoder.MaxUncompressedBlockSize - 5)){
                    count = CopyEncoder.MaxUncompressedBlockSize - 5;
                }
            }

            if(isFinal){
                output.WriteBits(3, 1);
            }
            else{
                output.WriteBits(3, 0);
            }

            // The stored block's length fields must start on a byte boundary, so the pending
            // header bits are flushed first.
            output.FlushBits();

            WriteLenNLen((ushort)count, output);

            if(input!=null && count >0){
                output.WriteBytes(input.Buffer, input.StartIndex, count);
                input.ConsumeBytes(count);
            }
        }


        void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // NLEN lets a reader check LEN; for example, a len of 5 (0x0005) gives 0xFFFA.
            ushort complement = (ushort)~len;
            output.WriteUInt16(complement);
        }
    }
}
