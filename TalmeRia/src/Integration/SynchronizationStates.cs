namespace TalmeRia.Integration
{
    /// <summary>
    /// The state of a list synchronization reported by SyncStateChangeEventArgs.
    /// </summary>
    public enum SynchronizationStates
    {
        None
    }
}
