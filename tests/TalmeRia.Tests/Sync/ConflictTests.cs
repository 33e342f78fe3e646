/*
 * Makes conflicts by changing the same two customers both in the local company file and on the
 * service between two sync runs. A second thread answers the conflict dialogs the run opens, while
 * the test thread waits for the run to end. The XML helpers edit and read a customer's billing
 * Addr2 by ListID, and Click finds a shown window by title and presses one of its buttons through
 * Invoke on that window's thread. The last test builds a conflict report in memory and checks the
 * count the conflicts window shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TalmeRia.Integration;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Util.Cryptography;
using Xunit;
using Monitor = TalmeRia.Core.Monitor;

namespace TalmeRia.Tests.Sync
{
    /// <summary>
    /// The Server collection gives these tests the shared ServerFixture, and xUnit does not run
    /// them alongside the collection's other tests.
    /// </summary>
    [Collection("Server")]
    public class ConflictTests
    {
        /// <summary>
        /// The ListIDs of the two customers that are edited on both sides.
        /// </summary>
        private const string Baker = "80000002-1704103200", Cook = "80000003-1704103200";
        private readonly ServerFixture server;

        public ConflictTests(ServerFixture server)
        {
            this.server = server;
        }

        [Theory]
        // QuickBooks' edits stay (and come back corrected by TalmeRia in turn)
        [InlineData("Accept QuickBooks", "500 ", "9 ")]
        [InlineData("Accept TalmeRia", "125 N MAIN ST", "3 MAIN ST")]
        // the first conflict kept as in QuickBooks, the second as on TalmeRia
        [InlineData("Handle One by One", "500 ", "3 MAIN ST")]
        public void ConflictsAreResolvedAsTheUserChooses(string choice, string bakerAddress, string cookAddress)
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Customer Billing").Lists["Customer Billing"];
                // The first run uploads the list, which the edits below are then made against.
                ExportTests.SynchronizeNow(monitor);
                // Both records change in QuickBooks and on TalmeRia before the next sync.
                EditInQuickBooks(env.CompanyFile, Baker, "500 elm street");
                EditInQuickBooks(env.CompanyFile, Cook, "9 oak court");
                // The service gets rows for the same two ListIDs, given in the last CSV field,
                // with streets that differ from the local edits.
                ImportTests.AddOnTalmeRia(server, list.ListPk.Value, "\"125 north main street\",\"\",\"Springfield IL 62701\",\"Baker's Supply\",\"\",\"" + Baker + "\"",
                    "\"3 main street\",\"\",\"Middlefield CA 94482\",\"\",\"Brian Cook\",\"" + Cook + "\"");

                // SynchronizeNow blocks until the run ends, so this thread answers the run's
                // dialogs, waiting for each title in turn.
                Thread user = new Thread(() =>
                {
                    Click("DAQI Unresolved Conflicts", "Yes");
                    Click("DAQI Conflicts", choice);
                    if (choice == "Handle One by One")
                    {
                        Click("Resolve Conflicts", "Keep QuickBooks");
                        Click("Resolve Conflicts", "Keep TalmeRia");
                    }
                });
                user.Start();
                ExportTests.SynchronizeNow(monitor);
                user.Join();

                // StartsWith checks only the expected prefix, since the kept side's street may
                // come back in a corrected form: for the first choice, Baker's Addr2 must begin
                // with "500 ".
                Assert.StartsWith(bakerAddress, Addr2(env.CompanyFile, Baker));
                Assert.StartsWith(cookAddress, Addr2(env.CompanyFile, Cook));
                // Once the conflicts are resolved, the list's report counts none, and its saved
                // file, decrypted with the file key, also holds none.
                ConflictReport report = list.ConflictReport;
                Assert.Equal(0, report.Count);
                using (Stream saved = Encryption.CreateDecryptionStream(File.OpenRead(report.ReportFileName), UserSettings.Settings.GetFileEncKey()))
                    Assert.Empty(ConflictReport.Load(saved).Conflicts);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        /// <summary>
        /// Changes a customer's billing street in QuickBooks, which gives the record a new edit sequence.
        /// </summary>
        internal static void EditInQuickBooks(string companyFile, string listId, string street)
        {
            XmlDocument qb = new XmlDocument();
            qb.Load(companyFile);
            XmlNode customer = qb.SelectSingleNode("//CustomerRet[ListID='" + listId + "']");
            customer["BillAddress"]["Addr2"].InnerText = street;
            // The edit sequence goes up by one, e.g. 41 to 42, and TimeModified is set to now with
            // its UTC offset.
            customer["EditSequence"].InnerText = (long.Parse(customer["EditSequence"].InnerText) + 1).ToString();
            customer["TimeModified"].InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
            qb.Save(companyFile);
        }

        internal static string Addr2(string companyFile, string listId)
        {
            XmlDocument qb = new XmlDocument();
            qb.Load(companyFile);
            // A ListID that matches no customer gives null here, and so an exception.
            return qb.SelectSingleNode("//CustomerRet[ListID='" + listId + "']/BillAddress/Addr2").InnerText;
        }

        /// <summary>
        /// Waits for the program's window with the title and clicks its button, as the user does.
        /// </summary>
        private static void Click(string title, string button)
        {
            Form form = null;
            // Polls up to 600 times at 100 ms, about 60 seconds, for a visible form whose title
            // matches exactly.
            for (int i = 0; i < 600 && form == null; i++)
            {
                Thread.Sleep(100);
                form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
            }
            Assert.NotNull(form);
            // The click runs on the form's own thread. Ampersands are dropped, so a mnemonic such
            // as &Yes matches Yes, and First throws when no button matches.
            form.Invoke(new MethodInvoker(() => Buttons(form).First(b => b.Text.Replace("&", "") == button).PerformClick()));
        }

        internal static System.Collections.Generic.IEnumerable<Button> Buttons(Control parent)
        {
            // Walks the whole control tree, so buttons inside panels are found as well as direct
            // children.
            return parent.Controls.Cast<Control>().SelectMany(c => c is Button ? new[] { (Button)c } : Buttons(c));
        }

        /// <summary>
        /// The conflicts window counts the conflicts found while it was hidden when it is shown, and counts on from there.
        /// </summary>
        [Fact]
        public void TheConflictCountGoesOnFromTheConflictsFoundWhileHidden()
        {
            Ui.Sta(() =>
            {
                ConflictReport report = new ConflictReport(true) { ReportName = "Customer Billing" };
                report.AddConflict(new Conflict(Baker, "Baker's Supply", null, null));
                using (TalmeRia.Gui.ConflictReports form = new TalmeRia.Gui.ConflictReports())
                {
                    // The form gets the report while it holds one conflict; the second conflict is
                    // added while the form is still hidden.
                    form.AddReport(report);
                    report.AddConflict(new Conflict(Cook, "Brian Cook", null, null));
                    form.Show();
                    // The recount on showing the window enables its buttons when it is done.
                    Button keep = Ui.Field<Button>(form, "btnKeepDS");
                    // Until only sleeps on this thread, which is also the form's, so DoEvents lets
                    // the form process its messages until the recount is done.
                    Ui.Until(() => { Application.DoEvents(); return keep.Enabled; });
                    report.AddConflict(new Conflict("80000004-1704103200", "Dana Price", null, null));
                    // Three: two found before the window was shown, plus one added after.
                    Assert.Equal("3 conflicts", Ui.Field<Label>(form, "lblConflictCount").Text);
                }
            });
        }
    }
}
