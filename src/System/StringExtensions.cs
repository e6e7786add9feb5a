/*
 * String helpers: MD5 hashing and byte encoding under a named encoding, hex decoding, extraction
 * of text between marks, fixed-size slicing and inserting, repetition, dictionary replacement,
 * wildcard matching and joining. Several build on each other: IsometricInsert joins the pieces
 * from Slice, Times for a char delegates to the string version, and Combine forwards to Join.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System
{
	public static class StringExtensions
	{
		/// <summary>
		/// 获取MD5字符串
		/// </summary>
		/// <param name="input"></param>
		/// <param name="encodeName"></param>
		/// <returns></returns>
		public static string GetMD5String(this string input, string encodeName = "UTF-8")
		{
			byte[] data = GetMD5(input, encodeName);
			var sNum = new System.Text.StringBuilder();
			for (int i = 0; i < data.Length; i++)
			{
				// Lowercase digits, two per byte, so the result has 32 characters.
				sNum.Append(data[i].ToString("x2"));
			}
			return sNum.ToString();
		}

		public static byte[] GetMD5(this string input, string encodeName = "UTF-8")
		{
			var m5 = System.Security.Cryptography.MD5.Create();
			// The string is encoded with the named encoding first, so the same text gives
			// different hashes under different encodings.
			var data = m5.ComputeHash(System.Text.Encoding.GetEncoding(encodeName).GetBytes(input));
			return data;
		}


		public static byte[] GetBytes(this string str, string encodeName = "UTF-8")
            => System.Text.Encoding.GetEncoding(encodeName).GetBytes(str);

        public static byte[] HexStringToBytes(this string hexString)
        {
            // Reads two characters per byte; an odd final character is ignored, e.g. "0AF" gives
            // {0x0A}, and a non-hex pair throws FormatException.
            byte[] values = new byte[hexString.Length / 2];
            for (int i = 0; i < values.Length; i++)
            {
                int value = Convert.ToInt32(hexString.Substring(i * 2, 2), 16);
                values[i] = (byte)value;
            }

            return values;
        }

        public static string MiddleExcerpt(this string sourse, string startTag, string endTag)
        {
            string ret = string.Empty;
            // Only the first start tag counts, and the end tag is searched after it; e.g.
            // "a[b]c[d]" with "[" and "]" gives "b", and a missing tag gives an empty string.
            int startTagIndex = sourse.IndexOf(startTag);
            if (startTagIndex == -1)
            {
                return ret;
            }
            string leftString = sourse.Substring(startTagIndex + startTag.Length);
            int endTagIndex = leftString.IndexOf(endTag);
            if (endTagIndex == -1)
            {
                return ret;
            }
            ret = leftString.Remove(endTagIndex);
            return ret;
        }

        /// <summary>
        /// 每隔几个字符插入一个特定的值
        /// </summary>
        /// <param name="source"></param>
        /// <param name="size"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string IsometricInsert(this string source, int size, string value)
        {
            // E.g. "ABCDE" with size 2 and "-" gives "AB-CD-E".
            return string.Join(value, source.Slice(size));
        }

        /// <summary>
        /// 分切成固定长度
        /// </summary>
        /// <param name="source"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static List<string> Slice(this string source, int size)
        {
            List<string> result = new List<string>();
            int i = 0;
            try
            {
                for (; i < source.Length; i += size)
                {
                    // A final piece shorter than size makes Substring throw; the catch adds the
                    // remaining source.Length % size characters, e.g. "ABCDE" with size 2 gives
                    // AB, CD, E.
                    result.Add(source.Substring(i, size));
                }
            }
            catch (Exception)
            {
                result.Add(source.Substring(i, source.Length % size));
            }

            return result;
        }



        public static string Times(this string source, int times)
        {
            StringBuilder sb = new StringBuilder();
            // A times of zero or less gives an empty string; e.g. "ab" three times gives "ababab".
            while (times-- > 0)
            {
                sb.Append(source);
            }

            return sb.ToString();
        }

        public static string Times(this char source, int times) 
            => source.ToString().Times(times);

        /// <summary>
        /// 按照指定开始标记截取到匹配的结束标记，不包含开始与结束标记
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="source">Source.</param>
        /// <param name="startMark">Start mark.</param>
        /// <param name="endMark">End mark.</param>
        public static IEnumerable<string> CutString(this string source, string startMark, string endMark)
        {
            // Each round searches the remaining text, and the end mark is found after the start
            // mark. Stops when either mark is missing. E.g. "<a><b>" with "<" and ">" yields "a",
            // then "b".
            while (true)
            {
                int startMarkIndex = source.IndexOf(startMark);
                int endMarkIndex = startMarkIndex == -1 ? -1 : source.IndexOf(endMark, startMarkIndex + startMark.Length);
                if (startMarkIndex == -1 || endMarkIndex == -1)
                {
                    yield break;
                }

                yield return source.Substring(startMarkIndex + startMark.Length, endMarkIndex - startMarkIndex - startMark.Length);
                // Dropping everything through the end mark means each pair of marks is returned
                // once.
                source = source.Substring(endMarkIndex + endMark.Length);
            }
        }

        /// <summary>
        /// 根据替换词典替换字符串
        /// </summary>
        /// <param name="dictionary"></param>
        public static string Replace(this string source, IDictionary<string, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                // Pairs apply in dictionary enumeration order, each on the previous result, so a
                // later pair can rewrite text an earlier one inserted, e.g. a→b then b→c turns "a"
                // into "c"; an empty key throws ArgumentException.
                source = source.Replace(item.Key, item.Value);
            }

            return source;
        }

        /// <summary>
        /// 支持通配符匹配字符串
        /// </summary>
        /// <param name="source">源字符串</param>
        /// <param name="wildcard">通配符</param>
        /// <returns>如果字符串匹配通配规则, 返回true</returns>
        public static bool MatchByWildcard(this string source, string wildcard)
        {
            // Escape neutralises regex characters, then the escaped ? and * become . and .*; e.g.
            // "Data*.xml" becomes ^Data.*\.xml$ and matches "data01.xml" because case is ignored.
            string input = "^" + Regex.Escape(wildcard)
              .Replace("\\?", ".")
              .Replace("\\*", ".*") + "$";
            return Regex.IsMatch(source, input, RegexOptions.IgnoreCase);
        }


        public static string Join(this IEnumerable<string> source, string separator = "")
        {
            // Null entries join as empty strings.
            return string.Join(separator, source);
        }

        /// <summary>
        /// 请使用<see cref="Join"/>替代此方法，它是Join方法的衍生用法。
        /// 这个方法是为了更好的聚合语义体现而存在的，在使用Join之前，建议你先确认你的集合类型是否可以使用Join来实现你的目的
        /// </summary>
        /// <param name="source"></param>
        /// <param name="joinString"></param>
        /// <returns></returns>
        [Obsolete("建议使用Join方法代替")]
        public static string Combine(this IEnumerable<string> source, string joinString = "")
        {
            return Join(source, joinString);
        }

        /// <summary>
        /// 返回包含在2个字符串之间的结果集，包括字符串，不会递归匹配
        /// </summary>
        /// <returns>The to.</returns>
        /// <param name="source">Source.</param>
        /// <param name="prefix">Prefix.</param>
        /// <param name="suffix">Suffix.</param>
        public static IEnumerable<string> MatchByPrefixAndSuffix(this string source, string prefix, string suffix)
        {
            int prefixIndex;
            while ((prefixIndex = source.IndexOf(prefix)) > -1)
            {
                // As in the array version, the next search starts just after the prefix, so
                // results include neither mark and a prefix inside one result yields another,
                // shorter result.
                source = source.Substring(prefixIndex + prefix.Count());
                int endIndex = source.IndexOf(suffix);
                if (endIndex < 0)
                {
                    break;
                }
                else
                {
                    yield return source.Substring(0, endIndex);
                }
            }

        }

    }
}
