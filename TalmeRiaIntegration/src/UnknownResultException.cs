namespace TalmeRia.Integration
{
    /// <summary>
    /// The server returned a page the proxy does not recognise. The message is the whole page.
    /// </summary>
    public class UnknownResultException : TalmeRiaException
    {
        public UnknownResultException(string page)
            : base(page)
        { }
    }
}
