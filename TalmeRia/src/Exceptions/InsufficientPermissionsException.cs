/*
 * Declares a serializable exception whose three constructors pass an optional message and inner
 * exception on to Exception.
 */
using System;

namespace TalmeRia.Exceptions
{
    [Serializable]
    public class InsufficientPermissionsException : Exception
    {
        public InsufficientPermissionsException()
        {
        }

        public InsufficientPermissionsException(string msg) : base(msg)
        {
        }

        /// <summary>
        /// Keeps the causing exception available through InnerException.
        /// </summary>
        public InsufficientPermissionsException(string msg, Exception inner) : base(msg, inner)
        {
        }
    }
}
