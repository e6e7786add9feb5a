/*
 * Sequence helpers for cutting a sequence into array blocks, concatenating sequences into a List
 * and testing for a leading subsequence. Each method counts or re-enumerates its input more than
 * once, so the input must yield the same items on every pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace System.Collections.Generic
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// 将集合按特定大小分割成多个对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="blockSize"></param>
        /// <returns></returns>
        public static List<IEnumerable<T>> Slice<T>(this IEnumerable<T> data, int blockSize)
        {
            List<IEnumerable<T>> enumerables = new List<IEnumerable<T>>();
            // The block count rounds up, e.g. 7 items with blockSize 3 gives blocks of 3, 3 and 1;
            // an empty input gives no blocks.
            for (int i = 0, len = data.Count() / blockSize + (data.Count() % blockSize > 0 ? 1 : 0); i < len; i++)
            {
                enumerables.Add(data.Skip(i * blockSize).Take(blockSize).ToArray());
            }

            return enumerables;
        }


        /// <summary>
        /// 将集合按特定大小均衡分割成多个对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="blockCount"></param>
        /// <returns></returns>
        public static List<IEnumerable<T>> Balance<T>(this IEnumerable<T> data, int blockCount)
        {
            List<IEnumerable<T>> enumerables = new List<IEnumerable<T>>();
            int i = 0;
            // The block size rounds up and the count stays fixed, e.g. 10 items into 4 gives 3, 3,
            // 3, 1, and 2 items into 4 gives 1, 1 and two empty blocks.
            int blockSize = data.Count() / blockCount + (data.Count() % blockCount > 0 ? 1 : 0);
            for (; i < blockCount; i++)
            {
                enumerables.Add(data.Skip(i * blockSize).Take(blockSize).ToArray());
            }

            return enumerables;
        }

        /// <summary>
        /// 追加集合数据，并返回一个List类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="append"></param>
        /// <returns></returns>
        public static List<T> Merge<T>(this IEnumerable<T> data, params IEnumerable<T>[] append)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (append == null) throw new ArgumentNullException(nameof(append));

            var list = new List<T>();
            if (data != null && data.Count() > 0)
            {
                list.AddRange(data);
            }

            // Each appended sequence is added in order; a null entry in append throws from
            // AddRange.
            foreach (var item in append)
            {
                list.AddRange(item);
            }

            return list;
        }

        /// <summary>
        /// 判断数据是否以某个集合作为开头
        /// </summary>
        /// <typeparam name ="T"></typeparam >
        /// <param name ="source"></param >
        /// <param name ="bytes"></param >
        /// <returns ></returns >
        public static bool StartWith<T>(this IEnumerable<T> source, IEnumerable<T> bytes)
        {
            int sourceLen = source.Count();
            int targetLen = bytes.Count();
            if (sourceLen < targetLen)
            {
                return false;
            }

            // An empty prefix always matches; elements are compared with the default equality
            // comparer for T.
            return source.Take(targetLen).SequenceEqual(bytes);
        }
    }
}
