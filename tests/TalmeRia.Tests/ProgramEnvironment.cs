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
        /// <summary>
        /// The program's folder as the AutoUpdater sees it (Application.StartupPath is the test host's folder).
        /// </summary>
        public string ProgramFolder { get; private set; }

        public ProgramEnvironment(ServerFixture server)
        {
            Folder = Path.Combine(Path.GetTempPath(), "talmeria-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            Environment.SetEnvironmentVariable("QB_STATE_DIR", Path.Combine(Folder, "quickbooks"));
            CompanyFile = Path.Combine(Folder, "SampleCompany.QBW");
            File.Copy(Path.Combine(RepositoryRoot(), "stubs/QuickBooks/SampleCompany.QBW"), CompanyFile);
            OpenInQuickBooks(CompanyFile);
            ReloadSettings();
            // No AutoUpdater yet and an empty program folder.
            ProgramFolder = Directory.CreateDirectory(Path.Combine(Folder, "program")).FullName;
            Type updater = typeof(UserSettings).Assembly.GetType("TalmeRia.Update.AutoUpdater");
            updater.GetField("self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            updater.GetField("programDirectory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ProgramFolder);
            if (server != null)
            {
                TalmeRia.Webservices.Constants.Host = server.Host;
                UserSettings.Settings.UncheckedLogin(ServerFixture.User, ServerFixture.Password);
                // Automatic sync off, so that no scheduled run starts in a test that does not set one up.
                UserSettings.Settings.CanAuto = false;
                // The update manifest is manifest.xml in this folder instead of the maker's; set once the settings are
                // loaded, as loading them reloads Properties.Settings.
                ((System.Configuration.ApplicationSettingsBase)updater.Assembly.GetType("TalmeRia.Properties.Settings").GetProperty("Default").GetValue(null))["UpdateManifest"] = Path.Combine(Folder, "manifest.xml");
            }
        }

        /// <summary>
        /// Integrates the company file as Integrated Books does: with the service's customer, store and company, and the
        /// given address lists ("Customer Billing", "Customer Shipping", "Vendor", "Employee", "Other") at their defaults.
        /// </summary>
        public CompanySettings Integrate(params string[] lists)
        {
            CompanySettings company = new CompanySettings(CompanyFile);
            company.CustomerInfo.PrimaryKey = (int)ServerFixture.Customer;
            company.Store.PrimaryKey = (int)ServerFixture.Store;
            company.ParentCompany.PrimaryKey = (int)ServerFixture.Company;
            foreach (string name in lists)
            {
                AddressListSettings list = new AddressListSettings(company);
                list.Name = name;
                list.CheckDefaults();
                company.Lists.Add(name, list);
            }
            UserSettings.Settings.CompanyList.Add(CompanyFile.ToLower(), company);
            return company;
        }

        /// <summary>
        /// Drops the settings singleton, so the next use loads settings.xml again, as a restart of the program does.
        /// </summary>
        public static void ReloadSettings()
        {
            typeof(UserSettings).GetField("settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Opens the file in the QuickBooks stand-in, as the user does in QuickBooks; null closes it.
        /// </summary>
        public static void OpenInQuickBooks(string companyFile)
        {
            Process.Start(new ProcessStartInfo(Path.Combine(RepositoryRoot(), "stubs/QuickBooks/qbw32pro.exe"), companyFile == null ? "" : "\"" + companyFile + "\"") { UseShellExecute = false }).WaitForExit();
        }

        public static string RepositoryRoot()
        {
            return RepositoryRootFrom();
        }

        /// <summary>
        /// Found from this file's path, which the compiler fills in here, whoever calls RepositoryRoot.
        /// </summary>
        private static string RepositoryRootFrom([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "../.."));
        }
    }
}
