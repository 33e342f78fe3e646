namespace TalmeRia.Integration
{
    /// <summary>
    /// Used when a conflict is recognized.  Specifies how to resolve the conflict.
    /// </summary>
    public enum ConflictResolution
    {
        /// <summary>
        /// The proposed value is applied.
        /// </summary>
        Accept,

        /// <summary>
        /// The inherent value is retained.
        /// </summary>
        Reject,

        /// <summary>
        /// No action is performed due to the conflict.
        /// </summary>
        DoNothing
    }

    /// <summary>
    /// Specifies the conflict type.
    /// </summary>
    public enum ConflictEventDetail
    {
        /// <summary>
        /// None is member zero, so it is the value of any ConflictEventDetail field that was never
        /// assigned. Adding members ahead of it changes that default.
        /// </summary>
        None,
        RemovedOutOfDate,
        RemovedAccepted,
        RemovedRejected,
        AddNew,
        ReplacedWithNew
    }

    /// <summary>
    /// Represents a method that will be invoked when a conflict occurs during
    /// an importation of addresses.
    /// </summary>
    public delegate void ReportConflictEvent(object sender, Conflict conflict );

}
