using System;

namespace TalmeRia.Webservices
{
    /// <summary>
    /// The server did not find the requested record (javax.ejb.ObjectNotFoundException).
    /// </summary>
    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
