/*
 * Declares a serializable exception subclass of TalmeRiaException that adds no state of its own
 * and only forwards the usual three constructors and the serialization constructor to the base.
 */
using System;
using System.Data.SqlClient;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;

namespace TalmeRia.Integration
{
    [System.Serializable()]
    public class SqlDeadlockException : TalmeRiaException
    {
        public SqlDeadlockException()
        { }
 
        public SqlDeadlockException(string message)
            : base(message)
        { }
 
        public SqlDeadlockException(string message, Exception innerException)
            : base(message, innerException)
        { }
 
        /// <summary>
        /// Rebuilds the exception from serialized data, which needs the [Serializable] attribute
        /// above; every stored value belongs to the base, so this constructor only passes both
        /// arguments on.
        /// </summary>
        protected SqlDeadlockException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
