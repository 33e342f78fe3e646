using TalmeRia.Logs;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents a method that will be invoked when a property has been changed.
    /// </summary>
    public delegate void SyncStateChange(object sender, SyncStateChangeEventArgs args);
}
