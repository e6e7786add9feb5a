using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 浮游者队列。即来即做，队列中没有任务了则结束任务。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class FloaterTaskQueue<TData> : TaskQueue<TData>
    {
        private ConcurrentQueue<TData> queue;
        private readonly object _processLocker = new object();
        private volatile bool isFree = true;

        /// <summary>
        /// 实例化一个<see cref="FloaterTaskQueue{TData}"/>并指定任务数据的处理逻辑。
        /// </summary>
        /// <param name="processHandler">处理任务的回调</param>
        public FloaterTaskQueue(Action<TData> processHandler) : base(processHandler)
        {
            this.queue = new ConcurrentQueue<TData>();
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(TData data)
        {
            // Enqueue comes before the flag check so a worker that is just finishing still sees
            // the item or a new worker is started for it.
            this.queue.Enqueue(data);
            lock (_processLocker)
            {
                // The lock makes the check-and-set of isFree atomic, so at most one worker task is
                // started per idle period.
                if (isFree)
                {
                    this.isFree = false;
                    Task.Run(FloaterWorkHandler);
                }
            }
        }

        /// <summary>
        /// 浮游者工作逻辑
        /// </summary>
        private void FloaterWorkHandler()
        {
            while (this.queue.TryDequeue(out var data))
            {
                try
                {
                    // Handler exceptions are swallowed so one bad item does not end the worker
                    // and leave the queue without one.
                    this.ProcessHandler(data);
                }
                catch (Exception) { }
            }

            // isFree is reset under the lock that Join takes after it enqueues, so an item queued
            // after the last TryDequeue is seen here and gets a new worker; after Dispose none is.
            lock (_processLocker)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                this.isFree = this.queue.IsEmpty;
                if (!this.isFree)
                {
                    Task.Run(FloaterWorkHandler);
                }
            }
        }

        /// <summary>
        /// 释放<see cref="FloaterTaskQueue{TData}"/>
        /// </summary>
        public override void Dispose()
        {
            lock (this._processLocker)
            {
                // Setting isFree to false under the lock stops any later Join from starting a new
                // worker.
                this.isFree = false;
                base.Dispose();
                while (this.queue.TryDequeue(out var _));

                this.queue = null;
            }
        }
    }
}
