using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenreVex.CodePlus.Threading
{
    /// <summary>
    /// 封装CLR线程池，可重用的任务单元。
    /// </summary>
    [Obsolete]
    public class ReusableTask : BaseReusableThread
    {
        private readonly AutoResetEvent resetEvent;
        private readonly CancellationTokenSource tokenSource;
        private readonly Task innerTask;

        public ReusableTask()
        {
            tokenSource = new CancellationTokenSource();
            resetEvent = new AutoResetEvent(false);
            // The loop starts waiting right away, before the caller can set TaskDelegation.
            innerTask = Task.Run(InnerLifecycleHandler, tokenSource.Token);
        }


        /// <summary>
        /// 尝试运行当前任务挂载的执行方法。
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
                throw new InvalidOperationException($"The ReusableTask is currently unavailable and in the {State.ToString()} state");
            }
        }

        /// <summary>
        /// 尝试销毁当前任务。
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // The signal wakes an idle loop, which then sees the Disposed state; a running job is
            // not interrupted, and the loop ends after it.
            tokenSource.Cancel();
            tokenSource.Dispose();
            resetEvent.Set();
        }

        protected override void InnerLifecycleHandler()
        {
            while (!IsDisposed)
            {
                // No Start within the idle period disposes the worker and raises IdleTimeout; a
                // disposed worker cannot be restarted.
                if (!resetEvent.WaitOne((int)IdleTimeoutPeriod))
                {
                    Dispose();
                    RaiseIdleTimeout(this, new EventArgs());
                    return;
                }

                // Checked again after waking because Dispose may have run during the wait.
                if (IsDisposed)
                    return;

                State = ReusableState.Busy;
                lock (runningLocker)
                {
                    // Started and Completed run on the worker's own thread under the lock, with
                    // the TaskDelegation as sender.
                    this.TaskDelegation?.RaiseTaskStarted(this.TaskDelegation, new EventArgs());

                    CompletedEventArgs args;
                    try
                    {
                        this.TaskDelegation?.TaskAction?.Invoke();
                        args = new CompletedEventArgs(null);
                    }
                    catch (Exception e)
                    {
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
