using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 等待者队列。一直工作到任务队列被 Dispose。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class WaiterTaskQueue<TData> : TaskQueue<TData>
    {
        private ConcurrentQueue<TData> queue;
        private readonly Task waiterTask;
        private readonly AutoResetEvent evt;

        /// <summary>
        /// 实例化一个<see cref="WaiterTaskQueue{TData}"/>并指定任务数据的处理逻辑。
        /// </summary>
        /// <param name="processHandler">处理任务数据的回调方法</param>
        public WaiterTaskQueue(Action<TData> processHandler) : base(processHandler)
        {
            this.queue = new ConcurrentQueue<TData>();
            this.evt = new AutoResetEvent(false);
            // The worker task starts in the constructor and runs for the queue's whole life, even
            // before any Join.
            waiterTask = Task.Run(WaiterWorkHandler);
        }

        private void WaiterWorkHandler()
        {
            // Dispose sets the event, so a worker blocked in WaitOne wakes and the loop exits.
            while (!IsDisposed)
            {
                if (this.queue.TryDequeue(out var data))
                {
                    try
                    {
                        // Handler exceptions are swallowed so one bad item does not end the
                        // worker.
                        ProcessHandler(data);
                    }
                    catch (Exception) { }
                }
                else
                {
                    // AutoResetEvent keeps one pending Set, so an item enqueued before this wait
                    // still wakes the worker.
                    evt.WaitOne();
                }
            }
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(TData data)
        {
            this.queue.Enqueue(data);
            // Several Joins before the worker waits collapse into one signal, which is enough
            // because the worker drains until the queue is empty.
            evt.Set();
        }

        /// <summary>
        /// 释放<see cref="WaiterTaskQueue{TData}"/>
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            evt.Set();
        }
    }
}
