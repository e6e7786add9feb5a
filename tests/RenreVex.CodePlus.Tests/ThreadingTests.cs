/*
 * Exercises the reusable worker types, the thread pool built on them and the TaskExtension
 * helpers. Each worker theory runs once for ReusableThread and once for ReusableTask. A job is
 * assigned through TaskDelegation, Start runs it, and the Started and Completed events report
 * progress with the job as sender. Dispose, idle timeout and pool reuse are checked by holding
 * jobs on gates and waiting on events with a ten-second cap.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenreVex.CodePlus.Threading;
using Xunit;

namespace RenreVex.CodePlus.Tests
{
#pragma warning disable CS0612 // ReusableTask is obsolete but still offered.
    public class ThreadingTests
    {
        /// <summary>
        /// Cap in milliseconds for every event wait, so a hang fails the test instead of blocking
        /// it forever.
        /// </summary>
        const int Wait = 10000;

        /// <summary>
        /// Factories, so each theory gets a fresh worker of both kinds.
        /// </summary>
        public static IEnumerable<object[]> Workers() => new[]
        {
            new object[] { (Func<BaseReusableThread>)(() => new ReusableThread()) },
            new object[] { (Func<BaseReusableThread>)(() => new ReusableTask()) },
        };

        [Theory]
        [MemberData(nameof(Workers))]
        public void StartRunsTheJobOnTheWorkerAndRaisesStartedThenCompleted(Func<BaseReusableThread> create)
        {
            var worker = create();
            var events = new List<string>();
            var done = new ManualResetEventSlim();
            int jobThread = 0;
            var job = new TaskDelegation(() => jobThread = Thread.CurrentThread.ManagedThreadId);
            job.Started += (s, e) => events.Add(s == job ? "started" : "wrong sender");
            // done is set only after both events are recorded, so the list is complete once the
            // wait returns.
            job.Completed += (s, e) => { events.Add(s == job ? "completed " + e.Status : "wrong sender"); done.Set(); };
            worker.TaskDelegation = job;

            worker.Start();

            Assert.True(done.Wait(Wait));
            // The job must not run on the thread that called Start.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, jobThread);
            Assert.Equal(new[] { "started", "completed Normal" }, events);
            worker.Dispose();
        }

        [Theory]
        [MemberData(nameof(Workers))]
        public void ThrowingJobCompletesWithErrorAndStartWhileBusyThrows(Func<BaseReusableThread> create)
        {
            var worker = create();
            var gate = new ManualResetEventSlim();
            var running = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            var failure = new Exception("job failed");
            CompletedEventArgs args = null;
            // running signals that the job has begun and gate holds it there, so the second Start
            // below lands while the worker is busy.
            var job = new TaskDelegation(() => { running.Set(); gate.Wait(Wait); throw failure; });
            job.Completed += (s, e) => { args = e; done.Set(); };
            worker.TaskDelegation = job;

            worker.Start();
            Assert.True(running.Wait(Wait));
            Assert.Throws<InvalidOperationException>(() => worker.Start());
            gate.Set();

            Assert.True(done.Wait(Wait));
            Assert.Equal(CompletionStatus.Error, args.Status);
            // The exception object reaches Completed unchanged.
            Assert.Same(failure, args.Exception);
            worker.Dispose();
        }

        [Theory]
        [MemberData(nameof(Workers))]
        public void DisposeWhenIdleEndsTheWorkerForGood(Func<BaseReusableThread> create)
        {
            var worker = create();
            worker.TaskDelegation = new TaskDelegation(() => { });

            worker.Dispose();

            Assert.True(worker.IsDisposed);
            // A disposed worker refuses Start.
            Assert.Throws<InvalidOperationException>(() => worker.Start());
        }

        [Fact]
        public void ReusableThreadDisposeWhileBusyInterruptsTheJobAndStaysDisposed()
        {
            var worker = new ReusableThread();
            var running = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            CompletedEventArgs args = null;
            // The job sleeps forever, so it can only end if Dispose interrupts it.
            var job = new TaskDelegation(() => { running.Set(); Thread.Sleep(Timeout.Infinite); });
            job.Completed += (s, e) => { args = e; done.Set(); };
            worker.TaskDelegation = job;
            worker.Start();
            Assert.True(running.Wait(Wait));

            worker.Dispose();

            Assert.True(done.Wait(Wait));
            // The interrupted job is still reported with Normal status.
            Assert.Equal(CompletionStatus.Normal, args.Status);
            // Setting the delegation waits for the worker to leave the job.
            worker.TaskDelegation = job;
            Assert.True(worker.IsDisposed);
            Assert.Throws<InvalidOperationException>(() => worker.Start());
        }

        [Fact]
        public void ReusableTaskDisposeWhileBusyLetsTheJobFinishAndStaysDisposed()
        {
            var worker = new ReusableTask();
            var gate = new ManualResetEventSlim();
            var running = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            bool finished = false;
            // gate keeps the job running while Dispose is called, and finished shows that the job
            // still ran to its end afterwards.
            var job = new TaskDelegation(() => { running.Set(); gate.Wait(Wait); finished = true; });
            job.Completed += (s, e) => done.Set();
            worker.TaskDelegation = job;
            worker.Start();
            Assert.True(running.Wait(Wait));

            worker.Dispose();
            gate.Set();

            Assert.True(done.Wait(Wait));
            Assert.True(finished);
            // Setting the delegation again after Dispose does not bring the worker back.
            worker.TaskDelegation = job;
            Assert.True(worker.IsDisposed);
            Assert.Throws<InvalidOperationException>(() => worker.Start());
        }

        [Theory]
        [MemberData(nameof(Workers))]
        public void NoStartWithinTheIdlePeriodDisposesAndRaisesIdleTimeout(Func<BaseReusableThread> create)
        {
            var worker = create();
            var idle = new ManualResetEventSlim();
            object sender = null;
            // The sender of IdleTimeout must be the worker itself.
            worker.IdleTimeout += (s, e) => { sender = s; idle.Set(); };
            // The first wait may have begun with the default period; the wait after a job reads
            // the short one.
            worker.IdleTimeoutPeriod = 100;
            worker.TaskDelegation = new TaskDelegation(() => { });
            worker.Start();

            Assert.True(idle.Wait(Wait));
            Assert.Same(worker, sender);
            // Timing out on idle leaves the worker disposed.
            Assert.True(worker.IsDisposed);
        }

        [Fact]
        public void ThreadPoolReusesAThreadWhoseJobCompleted()
        {
            var pool = new RenreVex.CodePlus.Threading.ThreadPool(2, 2000);
            var gate = new ManualResetEventSlim();
            var ids = new ConcurrentQueue<int>();
            var first = new TaskDelegation(() => { gate.Wait(Wait); ids.Enqueue(Thread.CurrentThread.ManagedThreadId); });
            var firstDone = new ManualResetEventSlim();
            var second = new TaskDelegation(() => ids.Enqueue(Thread.CurrentThread.ManagedThreadId));
            var secondDone = new ManualResetEventSlim();
            second.Completed += (s, e) => secondDone.Set();

            pool.Run(first);
            // Attached after Run, so the pool has taken the thread back when this runs.
            first.Completed += (s, e) => firstDone.Set();
            gate.Set();
            Assert.True(firstDone.Wait(Wait));
            pool.Run(second);

            Assert.True(secondDone.Wait(Wait));
            Assert.Equal(2, ids.Count);
            // Both jobs recorded the same managed thread id, so the pool reused the first job's
            // thread.
            Assert.Single(ids.Distinct());
        }

        [Fact]
        public void ThreadPoolNeverHandsOutAThreadThatIdledOut()
        {
            // With 100 here the pooled thread idles out soon after its job, unlike the 2000 in the
            // test above.
            var pool = new RenreVex.CodePlus.Threading.ThreadPool(2, 100);
            Thread firstThread = null;
            var gate = new ManualResetEventSlim();
            var first = new TaskDelegation(() => { gate.Wait(Wait); firstThread = Thread.CurrentThread; });
            var firstDone = new ManualResetEventSlim();
            pool.Run(first);
            first.Completed += (s, e) => firstDone.Set();
            gate.Set();
            Assert.True(firstDone.Wait(Wait));
            // The pooled thread ends once it has disposed itself on idle timeout.
            Assert.True(firstThread.Join(Wait));

            var secondDone = new ManualResetEventSlim();
            var second = new TaskDelegation(() => { });
            second.Completed += (s, e) => secondDone.Set();
            // The pool must start a fresh worker instead of handing out the one that ended, or the
            // wait below would time out.
            pool.Run(second);

            Assert.True(secondDone.Wait(Wait));
        }

        [Fact]
        public void TaskExtensionRunHandlesEveryItemOnceAcrossGroups()
        {
            var handled = new ConcurrentBag<int>();
            // Ten items run with 4 as the grouping argument. ConcurrentBag takes the parallel
            // adds, and sorting removes the unfixed order before the check.
            TaskExtension.Run(Enumerable.Range(1, 10), 4, handled.Add);
            Assert.Equal(Enumerable.Range(1, 10), handled.OrderBy(i => i));
        }

        [Fact]
        public void TaskExtensionRunWithTimeoutRunsOnTheClrPool()
        {
            bool ran = false;
            // The lambda records whether it ran on a CLR pool thread, and Wait bounds the call.
            TaskExtension.Run(() => { ran = Thread.CurrentThread.IsThreadPoolThread; }, Wait).Wait(Wait);
            Assert.True(ran);
            // The generic overload hands the function's result back through the task.
            Assert.Equal(42, TaskExtension.Run(() => 42, Wait).Result);
        }
    }
#pragma warning restore CS0612
}
