/*
 * Drives the interactive address check end to end. A modify event for a record is built as qbXML
 * and handed to EventMonitor.inform, the running monitor picks it up from its channel and opens
 * the CheckAddress dialog, and the test fills in the dialog on the monitor's UI thread. Results
 * are read back from the company file as XML and from the service through ServicesProxy, by
 * polling, since each step runs on other threads. StartProgram must run before Inform so a
 * receiver is registered, and Quit in finally ends the monitor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TalmeRia.Gui;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Webservices;
using Xunit;
using Monitor = TalmeRia.Core.Monitor;

namespace TalmeRia.Tests.Interactive
{
    /// <summary>
    /// A record changed in QuickBooks: EventMonitor.inform, the program's listener on its channel, the interactive
    /// handler and the CheckAddress dialog, answered here as the user would.
    /// </summary>
    [Collection("Server")]
    public class InteractiveTests
    {
        /// <summary>
        /// These are ListIDs of records in the test company file, used as the event's ListID and in
        /// the XPath lookups of Field.
        /// </summary>
        private const string Kristy = "80000001-1704103200", Jacobsen = "80000004-1704103200";
        private readonly ServerFixture server;
        /// <summary>
        /// Set by StartProgram; it stays null if the start fails before the monitor exists, which
        /// Quit checks.
        /// </summary>
        private Monitor monitor;

        public InteractiveTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void CorrectedAddressIsWrittenToQuickBooksAndSentToTheService()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate("Customer Billing").Lists["Customer Billing"];
            // Known to the service under the company's name, but not yet to the program.
            long listPk = server.UploadList("SampleCompany_Customer Billing");
            StartProgram();
            try
            {
                Inform(env, "Customer", Kristy);
                // The dialog shows the city as entered, in lower case; the test replaces that text
                // with the capitalised name and confirms.
                Answer("bayshore", "Bayshore", DialogResult.OK);

                // The corrected city must reach the company file while the street line keeps its
                // value as entered.
                Assert.True(WaitFor(() => Field(env, Kristy, "BillAddress/City") == "Bayshore", 30));
                Assert.Equal("5647 cypress hill road", Field(env, Kristy, "BillAddress/Addr2"));
                Assert.Equal(listPk, list.ListPk);
                // The record is looked up on the service by list pk plus foreign id, and its
                // lastlineinput must then begin with the corrected city.
                WsListdetailRecord sent = new WsListdetailRecord { listpk = listPk, foreignid = Kristy, lastlineinput = "" };
                Assert.True(WaitFor(() =>
                {
                    // A failing service call counts as not yet, so WaitFor keeps polling until its
                    // 30 seconds run out.
                    try { return ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password).ListDetail.findEntityByForeignIdWs(sent).lastlineinput.StartsWith("Bayshore"); }
                    catch (Exception) { return false; }
                }, 30));
            }
            finally
            {
                Quit();
            }
        }

        [Fact]
        public void CancelLeavesTheRecordAsItWas()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            env.Integrate("Customer Billing");
            // The whole company file text is the baseline, and after Cancel it must be unchanged
            // character for character.
            string before = File.ReadAllText(env.CompanyFile);
            StartProgram();
            try
            {
                Inform(env, "Customer", Kristy);
                Answer("bayshore", "Bayshore", DialogResult.Cancel);

                // A fixed three-second wait gives any write time to happen before the file is
                // compared.
                Thread.Sleep(3000);
                Assert.Equal(before, File.ReadAllText(env.CompanyFile));
            }
            finally
            {
                Quit();
            }
        }

        [Theory]
        // the interactive check is off in Preferences
        [InlineData(false, "Customer", Kristy, "Customer Billing")]
        // accounts have no address
        [InlineData(true, "Account", "20000001-1704103200", "Customer Billing")]
        // this customer has no ship address
        [InlineData(true, "Customer", Jacobsen, "Customer Shipping")]
        public void NoDialogWithoutInteractiveCheckOrAddress(bool enabled, string kind, string id, string list)
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            env.Integrate(list);
            // Only the first data row turns the check off; the other two keep it on and rely on
            // the record having no address to check.
            UserSettings.Settings.InteractiveEnabled = enabled;
            string before = File.ReadAllText(env.CompanyFile);
            StartProgram();
            try
            {
                Inform(env, kind, id);

                // Four seconds without a dialog counts as none, so WaitFor returning false is the
                // expected result.
                Assert.False(WaitFor(() => OpenDialog() != null, 4));
                Assert.Equal(before, File.ReadAllText(env.CompanyFile));
            }
            finally
            {
                Quit();
            }
        }

        /// <summary>
        /// Starts the program as Program.Main does and waits until it listens on the channel EventMonitor sends on.
        /// </summary>
        private void StartProgram()
        {
            // ProcessChannel keeps a channel in a folder of this name under the system temp
            // folder, with one .msg file per message.
            string channel = Path.Combine(Path.GetTempPath(), "LANRIDOR.QB.Desktop");
            // Events an earlier run sent and no program took.
            if (Directory.Exists(channel))
                foreach (string message in Directory.GetFiles(channel, "*.msg"))
                    File.Delete(message);
            monitor = Ui.StartMonitor();
            string receiver = Path.Combine(channel, "receiver.pid");
            // ProcessChannel.Receive writes the receiving process's id into receiver.pid on its
            // first call, so this process's id there means the monitor's listener is waiting, and
            // Send will not time out for lack of a receiver.
            Assert.True(WaitFor(() => File.Exists(receiver)
                && File.ReadAllText(receiver) == Process.GetCurrentProcess().Id.ToString(), 60));
        }

        private void Quit()
        {
            if (monitor != null)
                Ui.Quit(monitor);
        }

        /// <summary>
        /// What QuickBooks calls when a record of the company file was modified.
        /// </summary>
        private static void Inform(ProgramEnvironment env, string kind, string id)
        {
            // The qbXML carries the record kind, the Modify operation, the ListID and the company
            // file path.
            new EventMonitor.EventMonitor().inform("<?xml version=\"1.0\"?><?qbxml version=\"6.0\"?><QBXML><QBXMLEvents><DataEventList><ListEvent>"
                + "<ListEventType>" + kind + "</ListEventType><ListEventOperation>Modify</ListEventOperation><ListID>" + id + "</ListID></ListEvent>"
                + "<CompanyFilePath>" + env.CompanyFile + "</CompanyFilePath></DataEventList></QBXMLEvents></QBXML>");
        }

        private CheckAddress OpenDialog()
        {
            // Application.OpenForms is read on the monitor's thread through Invoke; null means no
            // dialog is open.
            return (CheckAddress)monitor.Invoke(new Func<CheckAddress>(() => Application.OpenForms.OfType<CheckAddress>().FirstOrDefault()));
        }

        /// <summary>
        /// Waits for the dialog, types the correction over the field that shows the value as entered, and presses OK or
        /// Cancel.
        /// </summary>
        private void Answer(string entered, string corrected, DialogResult button)
        {
            CheckAddress dialog = null;
            Assert.True(WaitFor(() => (dialog = OpenDialog()) != null, 30));
            monitor.Invoke(new MethodInvoker(() =>
            {
                // The box to edit is found by its text among the text boxes inside the dialog's
                // group boxes; First throws if no box shows the entered value.
                TextBox box = dialog.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.OfType<TextBox>()).First(b => b.Text == entered);
                box.Text = corrected;
                ((Button)(button == DialogResult.OK ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
            }));
        }

        private static string Field(ProgramEnvironment env, string listId, string path)
        {
            try
            {
                XmlDocument data = new XmlDocument();
                data.Load(env.CompanyFile);
                // Selects the field under whichever child of Company has the matching ListID; the
                // path is relative to that record, for example BillAddress/City.
                XmlNode field = data.SelectSingleNode("/Company/*[ListID='" + listId + "']/" + path);
                return field == null ? null : field.InnerText;
            }
            catch (Exception)
            {
                // QuickBooks is writing the file
                return null;
            }
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            // Polls every 100 ms until the condition holds or the time is up; it returns false
            // only after the deadline, and checks the condition at least once unless seconds is
            // zero or less.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
                if (condition())
                    return true;
            return false;
        }
    }
}
