using System.Threading.Tasks;

namespace System
{
    public static class TaskExtensions
    {
        public static Task<T> WaitResult<T>(this Task<T> task, Action<TaskStatus, T> callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            // The callback runs once the task completes; for a faulted or cancelled task, reading
            // task.Result throws there.
            task.GetAwaiter().OnCompleted(() =>
            {
                callback(task.Status, task.Result);
            });

            return task;
        }
    }
}
