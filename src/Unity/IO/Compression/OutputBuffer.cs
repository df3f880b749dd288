using System;

namespace Unity.IO.Compression
{
    // deflate's bit writer: bits go into the buffer low bits first, whole bytes as they are
    internal class OutputBuffer
    {
        private byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        internal OutputBuffer(byte[] output)
        {
            byteBuffer = output;
        }

        internal int FreeBytes
        {
            get { return byteBuffer.Length - pos; }
        }

        // the bytes the bits still held will take once flushed
        internal int BitsInBuffer
        {
            get { return (bitCount + 7) / 8; }
        }

        internal void WriteUInt16(ushort value)
        {
            WriteBits(16, value);
        }

        internal void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            if (bitCount >= 16)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                byteBuffer[pos++] = (byte)(bitBuf >> 8);
                bitCount -= 16;
                bitBuf >>= 16;
            }
        }

        // writes the bits held, the last byte padded with zeros
        internal void FlushBits()
        {
            while (bitCount > 0)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        internal void WriteBytes(byte[] byteArray, int offset, int count)
        {
            if (bitCount == 0)
            {
                Array.Copy(byteArray, offset, byteBuffer, pos, count);
                pos += count;
                return;
            }
            for (int i = 0; i < count; i++)
            {
                WriteBits(8, byteArray[offset + i]);
            }
        }
    }
}
