using System;

namespace TalmeRia.Integration
{
    /// <summary>
    /// The address list does not exist on the server; callers flag the list for a full sync.
    /// </summary>
    public class ListNotFoundException : TalmeRiaException
    {
        public ListNotFoundException(string message)
            : base(message)
        { }

        public ListNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
