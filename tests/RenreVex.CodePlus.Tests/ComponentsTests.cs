/*
 * Checks every task queue variant against one shared contract: each item handled once, in order,
 * with no two handler calls overlapping. It then tests single behaviours: recovery after a
 * throwing handler, the waiter queue's worker ending on dispose, object pool retention and reuse,
 * and the comparator's result fields. Threaded checks wait on events with a ten-second cap rather
 * than sleeping for fixed times.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RenreVex.CodePlus.Components;
using Xunit;

namespace RenreVex.CodePlus.Tests
{
    public class ComponentsTests
    {
        /// <summary>
        /// Each row is a factory taking the handler, so the theory can build a fresh queue of each
        /// kind and also call it with a null handler.
        /// </summary>
        public static IEnumerable<object[]> Queues() => new[]
        {
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new LockedTaskQueue<int>(h)) },
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new FloaterTaskQueue<int>(h)) },
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new LongTermWorkerTaskQueue<int>(h, 100)) },
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new UtopiaTaskQueue<int>(h)) },
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new WaiterTaskQueue<int>(h)) },
            new object[] { (Func<Action<int>, ITaskQueue<int>>)(h => new SharedTaskQueue<int>(h)) },
        };

        [Theory]
        [MemberData(nameof(Queues))]
        public void QueueHandsEachItemOnceInOrderNeverTwoAtOnce(Func<Action<int>, ITaskQueue<int>> create)
        {
            var handled = new ConcurrentQueue<int>();
            var all = new ManualResetEventSlim();
            int running = 0, overlaps = 0;
            var queue = create(i =>
            {
                // Counting the handlers in flight detects any overlap; the one-millisecond sleep
                // widens the window in which a second call could start.
                if (Interlocked.Increment(ref running) > 1) Interlocked.Increment(ref overlaps);
                Thread.Sleep(1);
                handled.Enqueue(i);
                Interlocked.Decrement(ref running);
                // Item 20 is joined last, so once it is handled the ordered check below runs over
                // the full list.
                if (i == 20) all.Set();
            });

            for (var i = 1; i <= 20; i++) queue.Join(i);

            Assert.True(all.Wait(10000));
            Assert.Equal(Enumerable.Range(1, 20), handled);
            Assert.Equal(0, overlaps);
            ((IDisposable)queue).Dispose();
            // Join after Dispose must throw, and building a queue with a null handler must throw
            // at construction.
            Assert.Throws<ObjectDisposedException>(() => queue.Join(21));
            Assert.Throws<ArgumentNullException>(() => create(null));
        }

        [Fact]
        public void FloaterAndUtopiaQueuesKeepWorkingAfterAHandlerThrows()
        {
            var handled = new ManualResetEventSlim();
            // Item 1 throws; seeing item 2 handled shows that the floater queue went on after the
            // failure.
            var floater = new FloaterTaskQueue<int>(i => { if (i == 1) throw new InvalidOperationException(); handled.Set(); });
            floater.Join(1);
            floater.Join(2);
            Assert.True(handled.Wait(10000));

            var utopiaHandled = new List<int>();
            var utopia = new UtopiaTaskQueue<int>(i => { if (i == 1) throw new InvalidOperationException(); utopiaHandled.Add(i); });
            // The exception surfaces from Join itself, and item 2 is read straight after its Join
            // with no wait, so this queue is expected to run the handler on the calling thread.
            Assert.Throws<InvalidOperationException>(() => utopia.Join(1));
            utopia.Join(2);
            Assert.Equal(new[] { 2 }, utopiaHandled);
        }

        [Fact]
        public void WaiterTaskQueueWorkerEndsOnDispose()
        {
            var handled = new ManualResetEventSlim();
            var queue = new WaiterTaskQueue<int>(i => handled.Set());
            // Reads the private worker task by its field name through reflection, so renaming that
            // field breaks this test.
            var worker = (Task)typeof(WaiterTaskQueue<int>).GetField("waiterTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(queue);
            queue.Join(1);
            Assert.True(handled.Wait(10000));

            queue.Dispose();

            Assert.True(worker.Wait(10000));
        }

        class Resource : IDisposable
        {
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void ObjectPoolReusesReleasedObjectsAndKeepsAtMostMaxRetainCount()
        {
            int built = 0;
            // The pool keeps at most 3 released objects, and built counts the factory calls.
            var pool = new ObjectPool<Resource>(3, () => { built++; return new Resource(); });
            var items = Enumerable.Range(0, 6).Select(i => pool.Get()).ToList();
            Assert.Equal(6, built);

            // Releasing six objects into a pool that retains three must dispose the three it
            // cannot keep.
            items.ForEach(pool.Release);

            Assert.Equal(3, pool.Count);
            Assert.Equal(3, items.Count(r => r.Disposed));
            var reused = pool.Get();
            // The next Get comes from a retained, undisposed object, so no new build happens.
            Assert.Contains(reused, items.Where(r => !r.Disposed));
            Assert.Equal(6, built);
        }

        [Fact]
        public void ObjectPoolCountMatchesItsObjectsAfterConcurrentUse()
        {
            int built = 0;
            var pool = new ObjectPool<object>(3, () => { Interlocked.Increment(ref built); return new object(); });
            var go = new ManualResetEventSlim();
            var threads = Enumerable.Range(0, 2).Select(t => new Thread(() =>
            {
                go.Wait();
                // Two threads run Get and Release together so that any drift between Count and the
                // objects actually held would show.
                for (var i = 0; i < 100000; i++) pool.Release(pool.Get());
            })).ToList();
            threads.ForEach(t => t.Start());
            go.Set();
            threads.ForEach(t => t.Join());

            var count = pool.Count;
            var before = built;
            var held = 0;
            while (pool.Get() != null && built == before) held++;
            Assert.Equal(count, held);
            Assert.InRange(held, 1, 3);
            var x = new object();
            pool.Release(x);
            // The pool is empty after draining, so the one object released is the one handed back.
            Assert.Same(x, pool.Get());
        }

        [Fact]
        public void ComparatorReportsRelationWithGreaterAndSmallerValue()
        {
            var less = Comparator.Compare(3, 5);
            // Relation describes the first argument against the second, while GreatValue and
            // SmallValue hold the larger and smaller value whatever the order.
            Assert.Equal((Comparator.CompareRelation.Less, 5, 3), (less.Relation, less.GreatValue, less.SmallValue));
            var more = Comparator.Compare(5, 3);
            Assert.Equal((Comparator.CompareRelation.More, 5, 3), (more.Relation, more.GreatValue, more.SmallValue));
            Assert.Equal(Comparator.CompareRelation.Equal, Comparator.Compare("a", "a").Relation);
        }
    }
}
