/*
 * Declares Windows Installer functions from Msi.dll for applying a patch, setting the installer's
 * internal UI level (which returns the previous level) and installing a product; the uint results
 * are Windows error codes, with 0 for success.
 */
using System;
using System.Runtime.InteropServices;

namespace TalmeRia.Native {
    /// <summary>
    /// Windows Installer functions
    /// </summary>
    internal class NativeMethods {

        [DllImport("Msi.dll", EntryPoint = "MsiApplyPatch")]
        internal static extern uint MsiApplyPatch(string patchPackage, string installPackage, InstallType installType, string commandLine);

        [DllImport("Msi.dll", EntryPoint = "MsiSetInternalUI")]
        internal static extern InstallUILevel MsiSetInternalUI(InstallUILevel uiLevel, IntPtr hWnd);

        [DllImport("Msi.dll", EntryPoint = "MsiInstallProduct")]
        internal static extern uint MsiInstallProduct(string packagePath, string commandLine);
    }

}
