/*
 * Runs ProcessHandler on queued items from a single background worker that, after draining the
 * queue, waits up to Timeout milliseconds on an AutoResetEvent for more work and exits if none is
 * signalled. Join enqueues and then, under _processLocker, either starts a worker when isFree is
 * set or signals the event for the running one. _longTermWorkLocker is held for the worker's whole
 * drain-and-wait loop, which is what lets Dispose wait for it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 长工作者队列。一直工作，如果空闲一定时间，就结束回收线程，新任务再触发；如果任务发生异常，则会影响任务队列的执行。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class LongTermWorkerTaskQueue<TData> : TaskQueue<TData>
    {
        private ConcurrentQueue<TData> queue;
        private AutoResetEvent evt = new AutoResetEvent(false);
        private readonly object _processLocker = new object();
        private readonly object _longTermWorkLocker = new object();
        /// <summary>
        /// True only while no worker is running or about to start; every write happens under
        /// _processLocker.
        /// </summary>
        private volatile bool isFree = true;

        /// <summary>
        /// 任务队列在空闲后，如果<see cref="Timeout"/>之后任务依然没被处理，则释放线程
        /// </summary>
        public int Timeout { get; }

        /// <summary>
        /// 实例化一个<see cref="LongTermWorkerTaskQueue{TData}"/>
        /// </summary>
        /// <param name="processHandler">处理任务数据的回调方法</param>
        /// <param name="timeout">任务处理线程空闲回收时间。即 如果<see cref="Timeout"/>之后任务依然没被处理，则释放线程</param>
        public LongTermWorkerTaskQueue(Action<TData> processHandler, int timeout = 5000) : base(processHandler)
        {
            this.queue = new ConcurrentQueue<TData>();
            this.Timeout = timeout;
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(TData data)
        {
            this.queue.Enqueue(data);
            lock (_processLocker)
            {
                if (isFree)
                {
                    this.isFree = false;
                    Task.Run(LongTermWorkHandler);
                }
                else
                {
                    // Repeated Sets collapse into one signal, which is enough because each wake
                    // drains everything queued.
                    evt.Set();
                }
            }
        }

        private void LongTermWorkHandler()
        {
            lock (_longTermWorkLocker)
            {
                while (!this.IsDisposed)
                {
                    while (this.queue.TryDequeue(out var data))
                    {
                        this.ProcessHandler(data);
                    }

                    // WaitOne returns false only after Timeout milliseconds with no Set; a Timeout
                    // of -1 waits forever, so the worker would never exit on its own.
                    if (!this.evt.WaitOne(Timeout))
                    {
                        break;
                    }
                }
            }

            // isFree is reset under the lock that Join takes, once the worker lock is released so
            // Dispose cannot deadlock; an item joined after the wait timed out gets a new worker.
            lock (_processLocker)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                this.isFree = this.queue.IsEmpty;
                if (!this.isFree)
                {
                    Task.Run(LongTermWorkHandler);
                }
            }
        }

        /// <summary>
        /// 释放<see cref="LongTermWorkerTaskQueue{TData}"/>
        /// </summary>
        public override void Dispose()
        {
            lock (_processLocker)
            {
                // Taking the worker lock blocks until a running worker leaves its loop, which can
                // mean waiting out its Timeout, since Joins cannot signal it while _processLocker
                // is held here.
                lock (_longTermWorkLocker)
                {
                    this.isFree = false;
                    base.Dispose();
                    while (this.queue.TryDequeue(out var _));

                    this.queue = null;
                    this.evt.Dispose();
                }
            }
        }
    }
}
