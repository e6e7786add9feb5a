using System;

namespace RenreVex.CodePlus.Threading
{
    public class CompletedEventArgs : EventArgs
    {
        public CompletionStatus Status { get; }
        public Exception Exception { get; }

        public CompletedEventArgs(Exception exception = null)
        {
            // A null exception means Success; any exception means Failure.
            Status = exception == null ? CompletionStatus.Success : CompletionStatus.Failure;
            Exception = exception;
        }
    }
}
