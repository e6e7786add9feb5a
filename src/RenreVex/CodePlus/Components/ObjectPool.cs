using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 对象池
    /// </summary>
    /// <typeparam name="T">池中对象的类型</typeparam>
    public class ObjectPool<T>
    {
        readonly ConcurrentBag<T> objects = new ConcurrentBag<T>();
        readonly Func<T> constructObjectHandler;
    
        readonly bool needToDispose;
        int count;

        /// <summary>
        /// 容器中对象数量
        /// </summary>
        public int Count => count;

        /// <summary>
        /// 容器中允许的最大对象数
        /// </summary>
        public int MaxRetainCount { get; }
        
        /// <summary>
        /// 构造 ObjectPool 对象
        /// </summary>
        /// <param name="maxRetainCount">池中允许的最大对象数，建议设置尽量设置大一些，释放的时候销毁可能会导致额外的性能开销。</param>
        /// <param name="constructObjectHandler">对象构造逻辑</param>
        public ObjectPool(int maxRetainCount = 10, Func<T> constructObjectHandler = null)
        {
            // Checked once at construction so Release can decide whether an over-capacity item
            // must be disposed without reflecting each time.
            needToDispose = typeof(IDisposable).IsAssignableFrom(typeof(T));
            MaxRetainCount = maxRetainCount;
            // Without a handler T needs a public parameterless constructor, or Activator throws
            // when the pool is empty.
            this.constructObjectHandler = constructObjectHandler ?? (() => Activator.CreateInstance<T>());
        }

        /// <summary>
        /// 将对象添加到对象池中。当对象池满且 T 实现了 IDisposable 时， 对象会被自动释放。
        /// </summary>
        /// <param name="item">要添加到对象池中的对象。</param>
        public virtual void Release(T item)
        {
            // The pool holds at most MaxRetainCount objects; with 10 the eleventh release is
            // discarded. A place is reserved with Interlocked before the item is added and given
            // back when none is left, so concurrent Release and Get keep Count equal to the bag.
            if (Interlocked.Increment(ref count) <= MaxRetainCount)
            {
                this.objects.Add(item);
                return;
            }

            Interlocked.Decrement(ref count);
            if (needToDispose)
            {
                (item as IDisposable).Dispose();
            }
        }

        /// <summary>
        /// 从对象池中获取一个对象。
        /// </summary>
        /// <returns>复用的对象实例</returns>
        public virtual T Get()
        {
            // An empty bag is not an error: a fresh object is built and Count is left unchanged
            // because it was never in the pool.
            if (this.objects.TryTake(out var result))
            {
                Interlocked.Decrement(ref count);
            }
            else
            {
                result = constructObjectHandler();
            }

            return result;
        }
    }
}
