using System;
using RenreVex.CodePlus.Components;

namespace RenreVex.CodePlus.Threading
{
    /// <summary>
    /// 自定义线程池。
    /// </summary>
    public class ThreadPool
    {
        private readonly ObjectPool<ReusableThread> pool;

        /// <summary>
        /// 线程池中的线程空闲超时周期，单位：毫秒。
        /// </summary>
        public uint IdleTimeoutPeriod { get; set; }

        /// <summary>
        /// 自定义线程池。
        /// </summary>
        /// <param name="retainedThreadCount">无任务时维持最低线程数。</param>
        /// <param name="idleTimeoutPeriod">线程池中的线程空闲超时周期，单位：毫秒。</param>
        public ThreadPool(int retainedThreadCount = 3, uint idleTimeoutPeriod = BaseReusableThread.DefaultIdleTimeoutPeriod)
        {
            pool = new ObjectPool<ReusableThread>(retainedThreadCount);
            IdleTimeoutPeriod = idleTimeoutPeriod;
        }


        /// <summary>
        /// 从线程池中分配资源并执行委托(异步)。
        /// </summary>
        /// <param name="taskDelegation"></param>
        public void Run(TaskDelegation taskDelegation)
        {
            var thread = pool.Get();
            // A pooled thread that disposed itself on idle timeout is dropped, never started.
            while (thread.IsDisposed)
            {
                thread = pool.Get();
            }

            // Handlers are attached on every run and detached when the job completes, so a reused
            // thread or delegation is not released twice. Completed's sender is the delegation,
            // so the handler captures the thread.
            EventHandler<CompletedEventArgs> completed = null;
            completed = (sender, e) =>
            {
                taskDelegation.Completed -= completed;
                Release(thread);
            };
            taskDelegation.Completed += completed;
            thread.IdleTimeout += Thread_IdleTimeout;
            thread.TaskDelegation = taskDelegation;
            // The pool's period is copied on every run, so a change takes effect from the next
            // Run.
            thread.IdleTimeoutPeriod = IdleTimeoutPeriod;
            thread.Start();
        }

        private void Thread_IdleTimeout(object sender, EventArgs e)
        {
            Release((ReusableThread)sender);
        }

        private void Release(ReusableThread thread)
        {
            // A thread that disposed itself on idle timeout is not returned to the pool; the
            // handlers are detached either way.
            if (thread.State != ReusableState.Disposed)
            {
                pool.Release(thread);
            }

            thread.IdleTimeout -= Thread_IdleTimeout;
        }


    }
}
