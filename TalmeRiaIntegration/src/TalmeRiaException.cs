using System;
using System.Runtime.Serialization;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Base of the errors the TalmeRia server reports; callers catch it to retry or abort a
    /// transfer.
    /// </summary>
    [System.Serializable()]
    public class TalmeRiaException : Exception
    {
        public TalmeRiaException()
        { }

        public TalmeRiaException(string message)
            : base(message)
        { }

        public TalmeRiaException(string message, Exception innerException)
            : base(message, innerException)
        { }

        protected TalmeRiaException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
