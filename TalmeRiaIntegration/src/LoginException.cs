using System;

namespace TalmeRia.Integration
{
    /// <summary>
    /// The server rejected the user name or password. It is not a TalmeRiaException, so the
    /// upload retries pass it through at once instead of retrying a bad login.
    /// </summary>
    public class LoginException : Exception
    {
        public LoginException()
        { }

        public LoginException(string message)
            : base(message)
        { }

        public LoginException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
