using System.Threading.Tasks;

namespace System
{
    public static class TaskExtensions
    {
        public static Task<T> WaitResult<T>(this Task<T> task, Action<TaskStatus, T> callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            // The callback runs once the task completes; a faulted or cancelled task passes its
            // status with the default value.
            task.GetAwaiter().OnCompleted(() =>
            {
                callback(task.Status, task.Status == TaskStatus.RanToCompletion ? task.Result : default);
            });

            return task;
        }
    }
}
