/*
 * Parses a discovery reply payload into a HicpDevice by reading its fields in a fixed order. It
 * reads a raw MAC address, then tag-length-value fields for version, name, IP settings, the DHCP
 * flag and the hostname, skipping fixed-length runs between them. Every field helper reads through
 * GetFieldValue, so a payload that ends early gives empty fields instead of an exception.
 */
using NetTools.Model.Pump;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace NetTools.Model.Scanner.Hicp
{
    public static class HicpDecoder
    {
        /// <summary>
        /// Each read moves the stream forward, so the skipped runs and the field order must match
        /// the payload layout exactly.
        /// </summary>
        public static HicpDevice Decode(byte[] payload)
        {
            using (var stream = new MemoryStream(payload))
            using (var reader = new BinaryReader(stream))
            {
                var device = new HicpDevice();

                reader.ReadBytes(9);
                device.MacAddress = GetMacAddress(reader);

                reader.ReadBytes(6);
                device.Version = GetString(reader);
                device.Name = GetString(reader);

                reader.ReadBytes(9);
                device.IpAddress = GetIpAddress(reader);
                device.NetMask = GetIpAddress(reader);
                device.Gateway = GetIpAddress(reader);
                device.Dns1 = GetIpAddress(reader);
                device.Dns2 = GetIpAddress(reader);
                device.DhcpEnable = GetBoolean(reader);
                device.Hostname = GetString(reader);

                return device;
            }
        }

        private static bool GetBoolean(BinaryReader stream)
        {
            var value = GetFieldValue(stream);
            if (value.Length == 0)
            {
                return false;
            }
            return Convert.ToBoolean(value[0]);
        }

        private static string GetString(BinaryReader stream)
        {
            var value = GetFieldValue(stream);
            if (value.Length > 0)
            {
                return Encoding.UTF8.GetString(value);
            }
            return null;
        }

        /// <summary>
        /// The bytes are reversed before building the address. For example, the stored bytes
        /// 1,0,168,192 become 192.168.0.1. An empty field gives null.
        /// </summary>
        private static IPAddress GetIpAddress(BinaryReader stream)
        {
            var value = GetFieldValue(stream);
            Array.Reverse(value);
            if (value.Length > 0)
            {
                return new IPAddress(value);
            }
            return null;
        }

        /// <summary>
        /// Reads six raw bytes with no tag or length byte. BitConverter formats them as uppercase
        /// hex pairs joined by hyphens, such as "00-1A-2B-3C-4D-5E".
        /// </summary>
        private static string GetMacAddress(BinaryReader stream)
        {
            return BitConverter.ToString(stream.ReadBytes(6));
        }


        /// <summary>
        /// Skips a one-byte tag, reads a one-byte length (0–255), then reads that many bytes.
        /// ReadBytes returns a shorter array at the end of the stream, while a missing tag or
        /// length byte produces an empty array.
        /// </summary>
        private static byte[] GetFieldValue(BinaryReader stream)
        {
            try
            {
                stream.ReadByte();
                var length = stream.ReadByte();
                return stream.ReadBytes(length);
            }
            catch (EndOfStreamException)
            {
                return new byte[0];
            }
        }
    }
}
