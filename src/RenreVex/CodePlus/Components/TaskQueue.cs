using System;
using System.Collections.Concurrent;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 任务队列，<see cref="Join(TData)"/>将使<typeparamref name="TData"/>按顺序进入<see cref="ProcessHandler"/>消费，以限制<see cref="ProcessHandler"/>中执行模块不同时执行。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public abstract class TaskQueue<TData> : ITaskQueue<TData>, IDisposable
    {
        /// <summary>
        /// 处理任务的回调
        /// </summary>
        protected Action<TData> ProcessHandler { get; private set; }

        /// <summary>
        /// 任务队列是否已释放
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 初始化<see cref="TaskQueue{TData}"/>
        /// </summary>
        /// <param name="processHandler">处理任务的回调</param>
        protected TaskQueue(Action<TData> processHandler)
        {
            // A null handler is rejected here so every subclass can call ProcessHandler without
            // its own check.
            this.ProcessHandler = processHandler ?? throw new ArgumentNullException(nameof(processHandler));
        }

        /// <summary>
        /// 释放<see cref="TaskQueue{TData}"/>
        /// </summary>
        public virtual void Dispose()
        {
            this.IsDisposed = true;
            // The handler is cleared on dispose, so any work still dequeued after this point would
            // call a null delegate.
            this.ProcessHandler = null;
        }

        /// <summary>
        /// 加入数据
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        public void Join(TData data)
        {
            // Joining after Dispose throws instead of silently dropping the data.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            this.JoinHandler(data);
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected abstract void JoinHandler(TData data);
    }
}
