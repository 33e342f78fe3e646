using System;
using Interop.QBFC6;

namespace TalmeRia.Exceptions
{
    /// <summary>
    /// This exception is throw when a status code is encountered that is not being handled.
    /// </summary>
    [Serializable()]
    public class UnanticpatedStatusCodeException : Exception
    {
        /// <summary>
        /// The response is kept so callers can inspect its status code. The message comes from
        /// response.StatusMessage.
        /// </summary>
        IResponse response;

        /// <summary>
        /// response must not be null, because the base constructor reads its StatusMessage.
        /// </summary>
        public UnanticpatedStatusCodeException(IResponse response)
            : base(response.StatusMessage)
        {
            this.response = response;
        }
        
        public IResponse Response
        {
            get
            {
                return response;
            }
        }
    }
}
