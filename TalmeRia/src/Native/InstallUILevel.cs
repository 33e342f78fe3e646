namespace TalmeRia.Native {
    /// <summary>
    /// enum to set msi ui level
    /// </summary>
    internal enum InstallUILevel {
        /// <summary>
        /// Use the quiet user interface
        /// </summary>
        None = 2,
        /// <summary>
        /// Use the full user interface
        /// </summary>
        Full = 5
    }

}
