using System;
using System.Threading;
using RenreVex.CodePlus.Components;

namespace RenreVex.CodePlus.Threading
{
    /// <summary>
    /// 封装Thread.Start()的可重用线程类
    /// </summary>
    public class ReusableThread : BaseReusableThread
    {
        private readonly AutoResetEvent resetEvent;
        private readonly Thread innerThread;
        public ReusableThread()
        {
            resetEvent = new AutoResetEvent(false);
            // A dedicated foreground thread starts at once and waits for Start. It keeps the
            // process alive until it is disposed or disposes itself after the idle period.
            innerThread = new Thread(() =>
            {
                try
                {
                    InnerLifecycleHandler();
                }
                catch (ThreadInterruptedException)
                {
                    //由Dispose()中的innerThread.Interrupt()产生, 线程随之结束。
                    State = ReusableState.Disposed;
                }
            });
            innerThread.Start();
        }

        /// <summary>
        /// 尝试运行当前线程内的委托.
        /// </summary>
        public override void Start()
        {
            // Accepted only while Free. The lock makes Set wait until a running job and its
            // handlers finish.
            if (IsFree)
            {
                lock (runningLocker)
                {
                    resetEvent.Set();
                }
            }
            else
            {
                throw new InvalidOperationException($"The ReusableThread is currently unavailable and in the {State.ToString()} state");
            }
        }

        /// <summary>
        /// 尝试销毁当前线程.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // If the job is blocked in a wait or sleep, the interrupt raises
            // ThreadInterruptedException inside it.
            innerThread.Interrupt();
        }

        protected override void InnerLifecycleHandler()
        {
            while (!IsDisposed)
            {
                // No Start within the idle period disposes the worker and raises IdleTimeout; a
                // disposed worker cannot be restarted.
                if (!resetEvent.WaitOne((int)IdleTimeoutPeriod))
                {
                    //空闲超时.
                    Dispose();
                    RaiseIdleTimeout(this, new EventArgs());
                    return;
                }

                // Checked again after waking because Dispose may have run during the wait.
                if (IsDisposed)
                    break;

                State = ReusableState.Busy;
                lock (runningLocker)
                {
                    this.TaskDelegation?.RaiseTaskStarted(this.TaskDelegation, new EventArgs());

                    CompletedEventArgs args;
                    try
                    {
                        // A job ended by an interrupt completes with Normal, not Error.
                        this.TaskDelegation?.TaskAction?.Invoke();
                        args = new CompletedEventArgs(null);
                    }
                    catch (ThreadInterruptedException)
                    {
                        //由innerThread.Interrupt()产生。
                        args = new CompletedEventArgs(null);
                    }
                    catch (Exception e)
                    {
                        //从委托手动抛出的异常。
                        args = new CompletedEventArgs(e);
                    }

                    // Exceptions from Completed handlers are swallowed so the worker still returns
                    // to Free.
                    try
                    {
                        this.TaskDelegation?.RaiseTaskCompleted(this.TaskDelegation, args);
                    }
                    catch (Exception)
                    {
                        //从委托手动抛出的异常。

                    }

                    // Free is set only after the handlers run, so a Start call from a Completed
                    // handler still sees Busy and throws; a Dispose during the job stays in force.
                    if (!IsDisposed)
                        State = ReusableState.Free;
                }
            }
        }
    }
}
