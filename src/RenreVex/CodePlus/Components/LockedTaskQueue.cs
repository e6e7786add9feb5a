using System;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 过程锁的任务队列，所有任务的处理都是互斥执行。处理任务的回调需要等待<see cref="ITaskQueue{TData}.Join(TData)"/>之后副线程调用.
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class LockedTaskQueue<TData> : TaskQueue<TData>
    {
        private readonly object _processLocker = new object();

        /// <summary>
        /// 初始化一个<see cref="LockedTaskQueue{TData}"/>
        /// </summary>
        /// <param name="processHandler">处理任务的回调</param>
        public LockedTaskQueue(Action<TData> processHandler) : base(processHandler)
        {
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(TData data)
        {
            // Runs the handler on the caller's thread; concurrent callers block here until the
            // previous item finishes, so calls never overlap.
            lock (this._processLocker)
            {
                this.ProcessHandler(data);
            }
        }
    }
}
