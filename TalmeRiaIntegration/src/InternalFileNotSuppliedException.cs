namespace TalmeRia.Integration
{
    /// <summary>
    /// The server asked which file of the uploaded zip to import and none was named.
    /// </summary>
    public class InternalFileNotSuppliedException : TalmeRiaException
    {
        public InternalFileNotSuppliedException(string message)
            : base(message)
        { }
    }
}
