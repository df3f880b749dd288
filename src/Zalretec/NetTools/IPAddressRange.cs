/*
 * Parses a "begin-end" string into two addresses and tests whether an address lies between them.
 * The test compares raw address bytes through Bits.GE and Bits.LE. An address of a different
 * family from begin is never inside the range.
 */
using System;
using System.Net;

namespace Zalretec.NetTools
{
    /// <summary>
    /// 一段 IP 地址范围，由 "起始IP-结束IP" 形式的字符串解析而来（如 "58.145.192.0-58.145.255.255"）
    /// </summary>
    public class IPAddressRange
    {
        private readonly IPAddress begin;

        private readonly IPAddress end;

        private IPAddressRange(IPAddress begin, IPAddress end)
        {
            this.begin = begin;
            this.end = end;
        }

        public static IPAddressRange Parse(string ipRangeString)
        {
            string[] ends = ipRangeString.Split('-');
            // A string with no dash, or with more than one dash, throws FormatException.
            // IPAddress.Parse also throws FormatException on a malformed part.
            if (ends.Length != 2)
                throw new FormatException("Unknown IP range string: " + ipRangeString);
            return new IPAddressRange(IPAddress.Parse(ends[0].Trim()), IPAddress.Parse(ends[1].Trim()));
        }

        public bool Contains(IPAddress ipaddress)
        {
            // Only begin's family is checked; end is assumed to share it.
            if (ipaddress.AddressFamily != begin.AddressFamily)
                return false;
            byte[] adrBytes = ipaddress.GetAddressBytes();
            return Bits.GE(begin.GetAddressBytes(), adrBytes) && Bits.LE(end.GetAddressBytes(), adrBytes);
        }
    }
}
