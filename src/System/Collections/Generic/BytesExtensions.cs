/*
 * Converts byte sequences to text forms (hex, Base64, a named encoding), hashes them with MD5,
 * sums them into one byte and pads them to a length. Most methods first copy the sequence into an
 * array; PadLeft and PadRight share PadValue, which builds the padding and joins it to the data
 * with Merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace System.Collections.Generic
{
    public static class BytesExtensions
    {
        public static string ToHexCodeString(this IEnumerable<byte> data)
        {
            var ret = new List<string>();
            foreach (var item in data)
            {
                // Each byte becomes a 0x-prefixed two-digit uppercase pair, joined by commas, e.g.
                // {10, 255} gives "0x0A,0xFF".
                ret.Add(string.Format("0x{0:X2}", item));
            }

            return string.Join(",", ret.ToArray());
        }

        /// <summary>
        /// 将Byte数组转成Hex字符串输出
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ToHexString(this IEnumerable<byte> data)
        {
            // BitConverter yields "0A-FF" for {10, 255}; removing the dashes leaves "0AFF".
            return BitConverter.ToString(data.ToArray()).Replace("-", string.Empty);
        }
        public static string ToHexString(this IEnumerable<byte> data, string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                // An empty or null format falls back to two uppercase hex digits per byte with no
                // separator.
                format = "{0:X2}";

            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in data)
            {
                sb.AppendFormat(format, item);
            }
            return sb.ToString();
        }


        /// <summary>
        /// 转base64
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ToBase64String(this IEnumerable<byte> data)
        {
            return Convert.ToBase64String(data.ToArray());
        }

        public static string EncodeToString(this IEnumerable<byte> data, string encode = "utf-8")
        {
            // The name is resolved with Encoding.GetEncoding, so an unknown name throws
            // ArgumentException.
            return Encoding.GetEncoding(encode).GetString(data.ToArray());
        }

        public static byte[] GetMD5(this IEnumerable<byte> data)
        {
            //定义md5加密对象
            MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
            return provider.ComputeHash(data.ToArray());
        }

        /// <summary>
        /// 原始md5，返回十六进制字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetMD5String(this IEnumerable<byte> data, bool capital = true)
        {
            byte[] cipherText = data.GetMD5();
            // X2 gives uppercase and x2 lowercase digits, two per byte, so the 16-byte hash always
            // becomes 32 characters.
            string format = capital ? "X2" : "x2";
            var sNum = new System.Text.StringBuilder();
            for (int i = 0; i < cipherText.Length; i++)
            {
                sNum.Append(cipherText[i].ToString(format));
            }
            return sNum.ToString();
        }


        /// <summary>
        /// 将数据求和
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte CheckSum(this IEnumerable<byte> data)
        {
            byte sum = 0;
            foreach (byte item in data)
            {
                // The byte sum wraps modulo 256 in an unchecked context, e.g. 0xF0 + 0x20 leaves
                // 0x10; an empty sequence gives 0.
                sum += item;
            }

            return sum;
        }

        /// <summary>
        /// 向右填充 添0等操作，当placeholder不等于0时可实现为 FF、BB等
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="placeholder"></param>
        /// <returns></returns>
        public static byte[] PadRight(this IEnumerable<byte> data, int len, byte placeholder = 0x00)
        {
            return data.PadValue(len, placeholder, false);
        }

        /// <summary>
        /// 向左填充 添0等操作，当placeholder不等于0时可实现为 FF、BB等
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="placeholder"></param>
        /// <returns></returns>
        public static byte[] PadLeft(this IEnumerable<byte> data, int len, byte placeholder = 0x00)
        {
            return data.PadValue(len, placeholder, true);
        }

        private static byte[] PadValue(this IEnumerable<byte> data, int len, byte placeholder, bool padLeft)
        {
            int dataLength = data.Count();
            // Data already at or over len is returned unchanged as a copy, never truncated.
            if (dataLength >= len)
            {
                return data.ToArray();
            }

            byte[] temp = new byte[len - dataLength];
            // The new array starts as zeros, so it is refilled only for a nonzero placeholder.
            if (placeholder != 0)
            {
                temp = temp.Select(v => placeholder).ToArray();
            }

            if (padLeft)
            {
                // E.g. {1, 2} padded left to 4 with 0xFF gives {0xFF, 0xFF, 1, 2}; padded right it
                // gives {1, 2, 0xFF, 0xFF}.
                return temp.Merge(data).ToArray();
            }
            else
            {
                return data.Merge(temp).ToArray();
            }
        }


    }
}
