using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;

namespace TalmeRia.Tests
{
    /// <summary>
    /// A fresh working folder for the program, as Program.Main makes the shared application data folder the current
    /// folder: a copy of the sample company file opened in the QuickBooks stand-in, no settings.xml yet, and the
    /// replacement service's user logged in.
    /// </summary>
    public sealed class ProgramEnvironment
    {
        public string Folder { get; private set; }
        public string CompanyFile { get; private set; }

        public ProgramEnvironment(ServerFixture server)
        {
            Folder = Path.Combine(Path.GetTempPath(), "talmeria-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            Environment.SetEnvironmentVariable("QB_STATE_DIR", Path.Combine(Folder, "quickbooks"));
            CompanyFile = Path.Combine(Folder, "SampleCompany.QBW");
            File.Copy(Path.Combine(RepositoryRoot(), "stubs/QuickBooks/SampleCompany.QBW"), CompanyFile);
            OpenInQuickBooks(CompanyFile);
            typeof(UserSettings).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            if (server != null)
            {
                TalmeRia.Webservices.Constants.Host = server.Host;
                UserSettings.Settings.UncheckedLogin(ServerFixture.User, ServerFixture.Password);
            }
        }

        /// <summary>
        /// Opens the file in the QuickBooks stand-in, as the user does in QuickBooks; null closes it.
        /// </summary>
        public static void OpenInQuickBooks(string companyFile)
        {
            Process.Start(new ProcessStartInfo(Path.Combine(RepositoryRoot(), "stubs/QuickBooks/qbw32pro.exe"), companyFile == null ? "" : "\"" + companyFile + "\"") { UseShellExecute = false }).WaitForExit();
        }

        public static string RepositoryRoot([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "../.."));
        }
    }
}
