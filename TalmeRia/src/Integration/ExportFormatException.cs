/*
 * A FormatException subclass whose constructors only pass their arguments to the base, so
 * FormatException handlers also catch it.
 */
using System;

namespace TalmeRia.Integration
{
    public class ExportFormatException : FormatException
    {
        public ExportFormatException()
        { }
        public ExportFormatException(String msg)
            : base(msg)
        { }
        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public ExportFormatException(String msg, Exception inner)
            : base(msg, inner)
        { }
    }
}
