/*
 * Byte-array helpers that treat each array as one big-endian bit string. They cover bitwise Not,
 * And and Or, ordered comparison, building and measuring masks with leading bits set, and adding
 * one. And, Or, GE and LE pair bytes through the local Zip, so arrays of different lengths are
 * handled only up to the shorter length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalretec.NetTools
{
    public static class Bits
    {
        public static byte[] Not(byte[] bytes)
        {
            return bytes.Select(b => (byte)~b).ToArray();
        }

        public static byte[] And(byte[] A, byte[] B)
        {
            return Zip(A, B, (a, b) => (byte)(a & b)).ToArray();
        }

        public static byte[] Or(byte[] A, byte[] B)
        {
            return Zip(A, B, (a, b) => (byte)(a | b)).ToArray();
        }

        public static bool GE(byte[] A, byte[] B)
        {
            // Each byte pair scores 0 if equal, 1 if A's byte is lower and -1 if higher, and the
            // first nonzero score decides. If all compared bytes match, FirstOrDefault gives 0, so
            // GE and LE both return true.
            return Zip(A, B, (a, b) => a == b ? 0 : (a < b ? 1 : -1)).SkipWhile(c => c == 0).FirstOrDefault() >= 0;
        }

        public static bool LE(byte[] A, byte[] B)
        {
            return Zip(A, B, (a, b) => a == b ? 0 : (a < b ? 1 : -1)).SkipWhile(c => c == 0).FirstOrDefault() <= 0;
        }

        public static byte[] GetBitMask(int sizeOfBuff, int bitLen)
        {
            // bitLen must be at most 8 * sizeOfBuff; bytes past the mask stay 0.
            byte[] bits = new byte[sizeOfBuff];

            int bytesCnt = bitLen / 8;
            int mod = bitLen % 8;

            for (int b = 0; b < bytesCnt; b++)
            {
                bits[b] = 0xFF;
            }

            if (mod > 0)
            {
                // Sets the top mod bits by inverting the low 8 - mod bits. For bitLen 20 and size
                // 4, bytes 0 and 1 become 0xFF, and mod 4 ORs 1, 2, 4 and 8 into 0x0F. That gives
                // 0xF0, so the mask is FF FF F0 00.
                bits[bytesCnt] = (byte)(~Enumerable.Range(1, 8 - mod).Select(n => 1 << (n - 1)).Aggregate((a, b) => a | b));
            }

            return bits;
        }

        public static int? GetBitMaskLength(byte[] bytes)
        {
            int bit = 0;
            int idx = 0;
            for (; idx < bytes.Length && bytes[idx] == 0xFF; idx++)
                ;
            bit = 8 * idx;

            if (idx < bytes.Length)
            {
                // The first byte that is not 0xFF must be a run of high bits: 0xF0 adds 4, so FF
                // FF F0 00 gives 20. Any other pattern returns null.
                switch (bytes[idx])
                {
                    case 0xFE:
                        bit += 7;
                        break;
                    case 0xFC:
                        bit += 6;
                        break;
                    case 0xF8:
                        bit += 5;
                        break;
                    case 0xF0:
                        bit += 4;
                        break;
                    case 0xE0:
                        bit += 3;
                        break;
                    case 0xC0:
                        bit += 2;
                        break;
                    case 0x80:
                        bit += 1;
                        break;
                    case 0x00:
                        break;
                    default:
                        return null;
                }

                // A set bit after the partial byte means the mask is not contiguous, so null is
                // returned.
                if (bytes.Skip(idx + 1).Any(x => x != 0))
                    return null;
            }

            return bit;
        }

        public static byte[] Increment(byte[] bytes)
        {
            // Adds one with carry: the last byte below 0xFF is raised and every byte after it is
            // zeroed, so 0A 00 00 FF becomes 0A 00 01 00. All-0xFF or empty input throws
            // OverflowException.
            int idx = Array.FindLastIndex(bytes, x => x < 0xFF);
            if (idx < 0)
                throw new OverflowException();
            return bytes.Take(idx).Concat(new byte[] { (byte)(bytes[idx] + 1) }).Concat(new byte[bytes.Length - idx - 1]).ToArray();
        }

        /// <summary>
        /// Pairs elements until either sequence ends; because this is an iterator, its null checks
        /// run only when enumeration starts, not at the call.
        /// </summary>
        public static IEnumerable<TResult> Zip<TA, TB, TResult>(this IEnumerable<TA> seqA, IEnumerable<TB> seqB, Func<TA, TB, TResult> func)
        {
            if (seqA == null)
            {
                throw new ArgumentNullException("seqA");
            }
            if (seqB == null)
            {
                throw new ArgumentNullException("seqB");
            }
            using (IEnumerator<TA> iteratorA = seqA.GetEnumerator())
            using (IEnumerator<TB> iteratorB = seqB.GetEnumerator())
            {
                while (iteratorA.MoveNext() && iteratorB.MoveNext())
                {
                    yield return func(iteratorA.Current, iteratorB.Current);
                }
            }
            yield break;
        }
    }
}
