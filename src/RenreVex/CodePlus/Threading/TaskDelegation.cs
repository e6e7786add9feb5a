/*
 * Pairs the action a reusable worker runs with Started and Completed events; the workers raise
 * both around each run, passing this delegation as sender, and skip a null action.
 */
using System;

namespace RenreVex.CodePlus.Threading
{
    public class TaskDelegation
    {
        internal Action TaskAction { get; }

        public event EventHandler<CompletedEventArgs> Completed;

        public event EventHandler Started;


        public TaskDelegation(Action taskAction)
        {
            TaskAction = taskAction;
        }

        internal void RaiseTaskCompleted(object sender, CompletedEventArgs e)
        {
            Completed?.Invoke(sender, e);
        }

        internal void RaiseTaskStarted(object sender, EventArgs e)
        {
            Started?.Invoke(sender, e);
        }
    }
}
