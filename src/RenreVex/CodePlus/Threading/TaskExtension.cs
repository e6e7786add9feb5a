/*
 * Helpers that run work on thread-pool tasks: one splits a sequence across parallel tasks and
 * blocks until all finish, and the others start a task whose token cancels after a timeout in
 * milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenreVex.CodePlus.Threading
{
    public static class TaskExtension
    {
        /// <summary>
        /// 启动多个异步线程，并在每个异步线程上执行指定的转换逻辑。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objects"></param>
        /// <param name="threadCount"></param>
        /// <param name="handler"></param>
        public static void Run<T>(IEnumerable<T> objects, int threadCount, Action<T> handler)
        {
            var tasks = new List<Task>();
            // Balance yields exactly threadCount groups, e.g. 5 items over 3 gives sizes 2, 2 and
            // 1; a threadCount of 0 throws DivideByZeroException.
            foreach (var group in objects.Balance(threadCount))
            {
                tasks.Add(Task.Run(() =>
                {
                    foreach (var item in group)
                    {
                        handler?.Invoke(item);
                    }
                }));
            }
            // An exception in any handler surfaces here wrapped in an AggregateException.
            Task.WaitAll(tasks.ToArray());
        }



        public static Task Run(Action action, int timeout)
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromMilliseconds(timeout));
            // The token only keeps the task from starting once the timeout has passed; an action
            // already running is not stopped by it.
            return Task.Run(action, source.Token);
        }

        public static Task<T> Run<T>(Func<T> action, int timeout)
        {
            CancellationTokenSource source = new CancellationTokenSource();
            source.CancelAfter(TimeSpan.FromMilliseconds(timeout));
            return Task.Run(action, source.Token);
        }
    }
}
