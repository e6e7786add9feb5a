/*
 * Dictionary helpers: a lookup that treats missing keys and null values alike, a get-or-add built
 * on it, and removal of the keys inside or outside a given set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class DictionaryExtensions
    {
        public static bool ContainsKeyAndValueNotNull(this IDictionary dict, object key)
        {
            try
            {
                // The non-generic indexer returns null for a missing key on Hashtable and
                // Dictionary<TKey,TValue>; any exception, such as one from a null key, is reported
                // as false.
                return dict[key] != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据key,获取value值,如果key不存在值，则在字典中添加一个值为<param name="defaultValue">defaultValue</param>的Key并返回给用户.
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static object GetValue<T, P>(this Dictionary<T, P> dict, T key, P defaultValue)
        {
            if (!ContainsKeyAndValueNotNull(dict, key))
            {
                // A key that exists with a null value is overwritten too; a null key throws here,
                // since the check above only returned false for it.
                dict[key] = defaultValue;
            }
            return dict[key];
        }


        /// <summary>
        /// 如果字典包含的键在IEnumerable中，则将其删除
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="keys"></param>
        public static void RemoveFromKeys(this IDictionary dict, IEnumerable keys)
        {
            foreach (var key in keys)
            {
                // Keys not in the dictionary are skipped, so absent or repeated keys in the list
                // change nothing.
                if (dict.Contains(key))
                {
                    dict.Remove(key);
                }
            }
        }

        /// <summary>
        /// 如果字典包含的键不在IEnumerable中，则将其删除
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="keys"></param>
        public static void RemoveOutsideKeys(this IDictionary dict, IEnumerable keys)
        {
            var keptKeys = new HashSet<object>();
            foreach (var key in keys)
            {
                keptKeys.Add(key);
            }

            // Keys to drop are collected first because removing entries while enumerating
            // dict.Keys would invalidate the enumerator.
            var outsideKeys = new List<object>();
            foreach (var key in dict.Keys)
            {
                if (!keptKeys.Contains(key))
                {
                    outsideKeys.Add(key);
                }
            }

            foreach (var key in outsideKeys)
            {
                dict.Remove(key);
            }
        }
    }
}
