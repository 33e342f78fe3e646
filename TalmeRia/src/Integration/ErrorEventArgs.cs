using System;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Argument holder indicating there is an error occurring in an IAdapter
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only, so handlers cannot replace it. A null
        /// exception is stored as given.
        /// </summary>
        private Exception exception;

        /// <summary>
        /// Constructor for ErrorEventArgs
        /// </summary>
        /// <param name="exp">The exception causing the error</param>
        public ErrorEventArgs(Exception exp)
        {
            exception = exp;
        }
        /// <summary>
        /// Gets the exception
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
        }
    }
}
