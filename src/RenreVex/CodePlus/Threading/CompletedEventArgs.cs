using System;

namespace RenreVex.CodePlus.Threading
{
    public class CompletedEventArgs : EventArgs
    {
        public CompletionStatus Status { get; }
        public Exception Exception { get; }

        public CompletedEventArgs(Exception exception = null)
        {
            // A null exception means Normal; any exception means Error.
            Status = exception == null ? CompletionStatus.Normal : CompletionStatus.Error;
            Exception = exception;
        }
    }
}
