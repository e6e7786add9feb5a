using System;
using System.Collections.Concurrent;
using System.Threading;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 桃花源队列。假如我还在工作，任务就进行排队，假如我工作完了，来取任务的人立马变成工作者，如果一个任务都没取，就说明我的工作可以和所有人并行执行。
    /// 其流程是先放排队队列，然后尝试加锁，发现在工作，就让出线程；发现不在工作，就直接获取锁来推送排队队列数据。这就保证一定个效率干完所有数据。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class UtopiaTaskQueue<TData> : TaskQueue<TData>
    {
        private ConcurrentQueue<TData> queue;
        private readonly object _processLocker = new object();
        private volatile bool isFree = true;

        /// <summary>
        /// 实例化一个<see cref="UtopiaTaskQueue{TData}"/>并指定任务数据的处理逻辑。
        /// </summary>
        /// <param name="processHandler">处理任务数据的回调</param>
        public UtopiaTaskQueue(Action<TData> processHandler) : base(processHandler)
        {
            this.queue = new ConcurrentQueue<TData>();
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(TData data)
        {
            // The item is queued first so whichever caller holds the lock drains it, even if it
            // was added by another thread.
            this.queue.Enqueue(data);
            // When busy, the caller returns at once and the current worker's loop picks the item
            // up; a caller that sees isFree may still block on the lock behind another drain.
            if (this.isFree)
            {
                lock (_processLocker)
                {
                    do
                    {
                        this.isFree = false;
                        while (this.queue.TryDequeue(out var d))
                        {
                            // Items run on the calling thread, so a caller may end up processing
                            // data queued by others.
                            try
                            {
                                this.ProcessHandler(d);
                            }
                            catch (Exception)
                            {
                                // The exception reaches this caller; the flag is reset so the next
                                // Join drains what is left.
                                this.isFree = true;
                                throw;
                            }
                        }

                        this.isFree = true;
                        // A caller that saw isFree still false has left its item to this drain, so
                        // the queue is checked again; the barrier keeps that read after the write.
                        Thread.MemoryBarrier();
                    }
                    while (!this.queue.IsEmpty);
                }
            }
        }

        /// <summary>
        /// 释放<see cref="UtopiaTaskQueue{TData}"/>
        /// </summary>
        public override void Dispose()
        {
            lock (_processLocker)
            {
                // Taking the lock waits for any drain in progress before the queue is emptied and
                // cleared.
                base.Dispose();
                while (this.queue.TryDequeue(out var _));

                this.queue = null;
            }
        }
    }
}
