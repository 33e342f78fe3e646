namespace TalmeRia.Webservices
{
    public static class Constants
    {
        /// <summary>
        /// host[:port] of the TalmeRia services, with no scheme or path. Starts as the program's
        /// Host application setting.
        /// </summary>
        public static string Host = TalmeRia.Properties.Settings.Default.Host;
    }

    /// <summary>
    /// The base Invoke of a generated proxy, handed to ServicesProxy.InvokeAndLogin.
    /// </summary>
    public delegate object[] InvokeService(string methodName, object[] parameters);

    /// <summary>
    /// Asks the user to log in; true when the call should be retried with the new login.
    /// </summary>
    public delegate bool LoginRequestMethod();
}
