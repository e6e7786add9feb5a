/*
 * Dequeues from the front until at most len items remain and returns the same queue for chaining;
 * e.g. 5 items with len 2 drop the oldest 3, and len 0 empties it.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class QueueExtensions
    {
        /// <summary>
        /// 出队从开始出队一直到出到只剩下len个为止
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="queue"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static Queue<T> Discard<T>(this Queue<T> queue, int len)
        {
            while (queue.Count > len)
            {
                queue.Dequeue();
            }

            return queue;
        }
    }
}
