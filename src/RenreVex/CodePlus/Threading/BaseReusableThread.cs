/*
 * Base for a worker that sleeps until signalled, runs its TaskDelegation once per signal, and
 * returns to idle. Subclasses supply Start, which sends the signal, and InnerLifecycleHandler, the
 * wait-and-run loop; both share runningLocker and set State, which IsBusy, IsFree and IsDisposed
 * read. If no signal arrives within IdleTimeoutPeriod milliseconds, the loop disposes the worker
 * and raises IdleTimeout.
 */
using System;

namespace RenreVex.CodePlus.Threading
{
    public abstract class BaseReusableThread
    {
        /// <summary>
        /// 表示默认的闲置超时周期,单位:毫秒.
        /// </summary>
        public const uint DefaultIdleTimeoutPeriod = 5000;

        /// <summary>
        /// The subclass loops hold this lock for a whole job, so the TaskDelegation setter, which
        /// takes it too, waits until a running job ends.
        /// </summary>
        protected readonly object runningLocker = new object();
        private TaskDelegation taskContent;

        public uint IdleTimeoutPeriod { get; set; } = DefaultIdleTimeoutPeriod;

        public TaskDelegation TaskDelegation 
        {
            get 
            {
                return taskContent;
            }
            set 
            {
                lock(runningLocker)
                {
                    taskContent = value;
                }
            }
        }

        public event EventHandler<EventArgs> IdleTimeout;

        /// <summary>
        /// 获取当前线程的状态。
        /// </summary>
        public ReusableState State { get; protected set; }

        /// <summary>
        /// 获取当前线程是否已释放。<br/>
        /// 如果值为true, 则线程的所有资源均已被释放, 无法重新启动. <br/>已创建但未启动的线程不存在此状态。
        /// </summary>
        public bool IsDisposed => State == ReusableState.Disposed;

        /// <summary>
        /// 获取当前线程是否正在忙碌。<br/>
        /// 如果为true表示线程当前正在执行运行指令<br/>
        /// </summary>
        public bool IsBusy => State == ReusableState.Busy;

        /// <summary>
        /// 获取当前线程是否闲置。<br/>
        /// 如果为true表示线程当前持有但线程闲置.
        /// </summary>
        public bool IsFree => State == ReusableState.Free;

        /// <summary>
        /// 启动线程。
        /// </summary>
        public abstract void Start();


        protected virtual void RaiseIdleTimeout(object sender, EventArgs e)
        {
            IdleTimeout?.Invoke(sender, e);
        }

        /// <summary>
        /// 释放线程资源。
        /// </summary>
        public virtual void Dispose()
        {
            // Only marks the state; subclasses add the step that wakes or stops their worker.
            State = ReusableState.Disposed;
        }

        protected abstract void InnerLifecycleHandler();
    }
}
