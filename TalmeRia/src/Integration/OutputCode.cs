namespace TalmeRia.Integration
{
    /// <summary>
    /// The % success or reject code reported by SyncStateChangeEventArgs.
    /// </summary>
    public enum OutputCode
    {
        None
    }
}
