namespace TalmeRia.Gui
{
    /// <summary>
    /// A basic method required to be used by any login form.
    /// </summary>
    /// <param name="username">The associated username with the session.</param>
    /// <param name="password">The password associated with the username.</param>
    /// <returns>A boolean value. True if successfull; False if not.</returns>
    public delegate bool LoginMethod(string username, string password);
}
