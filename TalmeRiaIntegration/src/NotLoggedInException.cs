namespace TalmeRia.Integration
{
    /// <summary>
    /// The server answered with its login page: the session has expired or the sign-in failed.
    /// </summary>
    public class NotLoggedInException : LoginException
    {
        public NotLoggedInException()
        { }
    }
}
