using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalmeRia.Gui;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using Xunit;

namespace TalmeRia.Tests.Setup
{
    /// <summary>
    /// Preferences' "Integrated Books...": the company files QuickBooks knows, the user's companies, stores and
    /// customers from the replacement service, and the QuickBooks stand-in opening the file.
    /// </summary>
    [Collection("Server")]
    public class IntegratedBooksTests
    {
        private readonly ServerFixture server;

        public IntegratedBooksTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void IntegrateBooksSavesTheCompanyWithTheChosenListsAndUncheckingRemovesIt()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            // The QuickBooks registry entries, in the registry this process reads (MONO_REGISTRY_PATH or Mono's default).
            Process register = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(ProgramEnvironment.RepositoryRoot(), "stubs/QuickBooks/register.sh") + "\" \"" + env.CompanyFile + "\"") { UseShellExecute = false });
            register.WaitForExit();
            Assert.Equal(0, register.ExitCode);

            IntegratedBooks(env.CompanyFile, (detector, grid, r) =>
            {
                detector.Invoke(new MethodInvoker(() => Ui.ClickCell(grid, r, 2)));
                detector.BeginInvoke(new MethodInvoker(() => Ui.Handle(detector, "nextButton_Click")));
                Ui.Answer("Required fields missing");
                detector.Invoke(new MethodInvoker(() =>
                {
                    Ui.ClickCell(grid, r, 3);
                    Ui.Pick(grid, 0);
                    Ui.ClickCell(grid, r, 10);
                }));
                detector.BeginInvoke(new MethodInvoker(() => Ui.Handle(detector, "nextButton_Click")));
                FileDetector confirm = Ui.WaitFor<FileDetector>();
                confirm.Invoke(new MethodInvoker(((Button)confirm.AcceptButton).PerformClick));
            });
            CompanySettings company = UserSettings.Settings.GetCompanySettingsForFile(env.CompanyFile);
            Assert.Equal(new object[] { 1, "TalmeRia Test Company", 2, "Main Store", 3, "tester Customer" },
                new object[] { company.ParentCompany.PrimaryKey, company.ParentCompany.Name, company.Store.PrimaryKey, company.Store.Name, company.CustomerInfo.PrimaryKey, company.CustomerInfo.Name });
            Assert.Equal(new[] { "Customer Billing", "Customer Shipping", "Employee", "Vendor" }, company.Lists.Keys.OrderBy(k => k));

            // Started again, the page shows the integrated file as saved; unchecking it removes it.
            string[] row = IntegratedBooks(env.CompanyFile, (detector, grid, r) =>
            {
                detector.Invoke(new MethodInvoker(() => Ui.ClickCell(grid, r, 2)));
                detector.BeginInvoke(new MethodInvoker(() => Ui.Handle(detector, "nextButton_Click")));
            });
            Assert.Equal(new[] { "1", "TalmeRia Test Company - 1", "Main Store - 2", "tester Customer - 3", "1", "1", "1", "1", "0" }, row.Skip(2));
            Assert.Empty(UserSettings.Settings.Companies);
        }

        /// <summary>
        /// Starts the program, opens Preferences' "Integrated Books...", lets the user act on the file's row once the
        /// service's data is loaded, waits for the dialog to close and quits. Returns the row as it was loaded; the
        /// settings are then those a new start reads. The buttons' handlers are called rather than the buttons
        /// clicked: a message box of the program's interactive check (QuickBooks events from other test runs on this
        /// machine) would disable the buttons.
        /// </summary>
        private static string[] IntegratedBooks(string companyFile, Action<CompanyFileDetector, FlexCell.Grid, int> act)
        {
            string[] loaded;
            bool closed = false;
            TalmeRia.Core.Monitor monitor = Ui.StartMonitor();
            // Integrated Books starts a new log, named to the second; a later second keeps it from opening the start's.
            Thread.Sleep(1000);
            try
            {
                monitor.BeginInvoke(new MethodInvoker(() =>
                {
                    Preferences page = new Preferences();
                    page.Show();
                    Ui.Handle(page, "integrateBooksButton_Click");
                    closed = true;
                }));
                CompanyFileDetector detector = Ui.WaitFor<CompanyFileDetector>();
                FlexCell.Grid grid = Ui.Field<FlexCell.Grid>(detector, "grid1");
                Ui.Until(() => (bool)detector.Invoke(new Func<bool>(() => Ui.Field<Button>(detector, "nextButton").Enabled)));
                int row = (int)detector.Invoke(new Func<int>(() => Enumerable.Range(2, grid.Rows - 2).Single(r => grid.Cell(r, 0).Text == companyFile)));
                loaded = (string[])detector.Invoke(new Func<string[]>(() => Enumerable.Range(0, 11).Select(c => grid.Cell(row, c).Text).ToArray()));
                act(detector, grid, row);
                Ui.Until(() => closed);
            }
            finally
            {
                Ui.Quit(monitor);
            }
            ProgramEnvironment.ReloadSettings();
            return loaded;
        }
    }
}
