/*
 * Finds a pattern inside a sequence with the Knuth-Morris-Pratt method, comparing elements with
 * Equals. GetNext builds the failure table once per search, IndexOf walks the source without
 * stepping back, and MatchByPrefixAndSuffix calls IndexOf repeatedly to pull out what lies between
 * a prefix and a suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Collections.Generic
{
    public static class IEnumerableKmpExtensions
    {
        static int[] GetNext<T>(T[] p)
        {
            int pLen = p.Count();

            int[] next = new int[pLen];
            // next[i] is the length of the longest proper prefix of p[0..i-1] that is also its
            // suffix, with -1 at the start; e.g. A,B,A,B gives -1, 0, 0, 1. An empty pattern fails
            // on this line with IndexOutOfRangeException.
            next[0] = -1;
            int j = 0;
            int k = -1;
            while (j < pLen - 1)
            {

                if (k == -1 || p[j].Equals(p[k]))  //等价于  p[j] == p[k]   
                {
                    next[++j] = ++k;
                }
                else
                {
                    k = next[k];
                }
            }

            return next;
        }

        public static int IndexOf<T>(this T[] source, T[] target)
        {
            int a = 0;
            int b = 0;
            int lena = source.Length;
            int lenb = target.Length;
            if (lena < lenb)
            {
                return -1;
            }

            int[] next = GetNext(target);
            while (a < lena && b < lenb)
            {
                if (b == -1 || source[a].Equals(target[b]))
                {
                    //a走较长的字符串A，b走较短的字符串B
                    a++;
                    b++;
                }
                else
                {
                    //a永远不减，没有回头或后退，减的仅仅是b
                    b = next[b];
                }
            }

            if (b == target.Count())
            {
                // b equals the pattern length only after a full match, so a - b is the index where
                // the match began.
                return a - b;
            }

            return -1;
        }

        public static int IndexOf<T>(this IEnumerable<T> source, IEnumerable<T> target)
        {
            // Arrays are used directly; any other sequence is copied into one.
            T[] sourceArray = source is Array ? source as T[] : source.ToArray();
            T[] targetArray = target is Array ? target as T[] : target.ToArray();
            return sourceArray.IndexOf(targetArray);
        }

        /// <summary>
        /// 返回包含在前缀与后缀之间的结果集，不会递归匹配
        /// </summary>
        /// <param name="source"></param>
        /// <param name="prefix"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public static IEnumerable<T[]> MatchByPrefixAndSuffix<T>(this T[] source, T[] prefix, T[] suffix)
        {
            int prefixIndex;
            while ((prefixIndex = source.IndexOf(prefix)) > -1)
            {
                // The next search starts just after the prefix, not after the suffix, so a prefix
                // inside one result yields a second, shorter result, e.g. P,x,P,y,S gives x,P,y
                // and then y.
                source = source.Skip(prefixIndex + prefix.Count()).ToArray();
                int endIndex = source.IndexOf(suffix);
                if (endIndex < 0)
                {
                    //枚举结束
                    break;
                }
                else
                {
                    yield return source.Take(endIndex).ToArray();
                }
            }

        }
    }
}
