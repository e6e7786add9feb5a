/*
 * Runs the handlers of every SharedTaskQueue instance, whatever its TData, on one static
 * WaiterTaskQueue, so work from all instances executes one item at a time in Join order while each
 * instance keeps its own handler.
 */
using System;
using System.Collections.Concurrent;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 共享任务队列，其所有的实例使用同一个托管线程，但二者队列相互独立，防止在同一个线程中进行阻塞操作。
    /// </summary>
    /// <typeparam name="TData">任务数据类型</typeparam>
    public class SharedTaskQueue<TData> : SharedTaskQueue, ITaskQueue<TData>
    {
        /// <summary>
        /// 实例化一个<see cref="SharedTaskQueue{TData}"/>
        /// </summary>
        /// <param name="processHandler">处理任务数据的回调方法</param>
        public SharedTaskQueue(Action<TData> processHandler) : base(processHandler == null ? null : new Action<object>(o => processHandler((TData)o)))
        {

        }

        /// <summary>
        /// 加入数据
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        public void Join(TData data)
        {
            base.Join(data);
        }
    }

    /// <summary>
    /// 共享任务队列，其所有的实例使用同一个托管线程，但相互独立，防止在同一个线程中进行阻塞操作。
    /// </summary>
    public abstract class SharedTaskQueue : TaskQueue<object>
    {
        /// <summary>
        /// Static in the non-generic base, so a single queue and worker serve every closed generic
        /// type; nothing here disposes it.
        /// </summary>
        static readonly WaiterTaskQueue<Action> innerTaskQueue = new WaiterTaskQueue<Action>(SharedWorkHandler);

        internal SharedTaskQueue(Action<object> processHandler) : base(processHandler)
        {

        }

        static void SharedWorkHandler(Action action)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 加入数据后的操作
        /// </summary>
        /// <param name="data">要处理的任务数据</param>
        protected override void JoinHandler(object data)
        {
            // ProcessHandler is read when the closure runs, not when it is queued, so an item
            // still waiting when its instance is disposed throws on a null handler and
            // SharedWorkHandler swallows that.
            innerTaskQueue.Join(() => ProcessHandler(data));
        }
    }
}
