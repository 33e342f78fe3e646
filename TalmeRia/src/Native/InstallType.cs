namespace TalmeRia.Native {
    /// <summary>
    /// INSTALLTYPE of msi.h, for MsiApplyPatch
    /// </summary>
    internal enum InstallType {
        /// <summary>
        /// Apply the patch to the installed product
        /// </summary>
        INSTALLTYPE_DEFAULT = 0
    }

}
