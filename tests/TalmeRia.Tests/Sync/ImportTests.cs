/*
 * Integration tests for the import half of synchronization: records are added to a TalmeRia list
 * on the shared test server, or built in memory, and written into the QuickBooks company file,
 * whose XML the tests then read back. Tests that start the monitor run whole synchronization
 * passes through it and always quit it in a finally block. Other tests drive a list's importer
 * directly through Import, which gathers each record's outcome, keyed by ForeignId, from the
 * importer's events. Proposal builds those in-memory records, and AddOnTalmeRia merges CSV rows
 * into a server list the way an upload does.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TalmeRia.AddressLists;
using TalmeRia.Core;
using TalmeRia.Integration;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Webservices;
using Xunit;
using Monitor = TalmeRia.Core.Monitor;

namespace TalmeRia.Tests.Sync
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another and gives them the same
    /// ServerFixture, so the tests never touch the server at the same time.
    /// </summary>
    [Collection("Server")]
    public class ImportTests
    {
        /// <summary>
        /// ListIDs of customer records in the company file. The tests match them in XPath queries
        /// and pass them as ForeignId.
        /// </summary>
        private const string Abercrombie = "80000001-1704103200", Baker = "80000002-1704103200", Cook = "80000003-1704103200";
        private readonly ServerFixture server;

        public ImportTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SynchronizeNowWritesTheCorrectionsIntoQuickBooksAndAddsRecordsCreatedOnTalmeRia()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                CompanySettings company = env.Integrate("Customer Billing", "Vendor", "Employee", "Other");
                ExportTests.SynchronizeNow(monitor);
                // The lists went up and, in the same run, came back corrected.
                Assert.Equal(4, company.Lists["Customer Billing"].Report.Updated);
                // ListPk is set by the upload in the first run; Value throws if the list was never
                // uploaded.
                long listPk = company.Lists["Customer Billing"].ListPk.Value;
                // The row follows AddOnTalmeRia's header columns. Its Foreign Id, TR100, matches
                // no ListID, so the import creates the customer, and "77 pine street" comes back
                // as "77 PINE ST".
                AddOnTalmeRia(server, listPk, "\"77 pine street\",\"\",\"Bayshore CA 94326\",\"Zed's Diner\",\"\",\"TR100\"");
                // A download an earlier run left behind is overwritten.
                File.WriteAllBytes("SampleCompany_Customer Billing.enc.csv", new byte[100000]);

                ExportTests.SynchronizeNow(monitor);

                XmlDocument qb = new XmlDocument();
                qb.Load(env.CompanyFile);
                // SelectSingleNode returns null when nothing matches, so a missing record fails
                // here with a NullReferenceException rather than an assertion message.
                Func<string, string> field = xpath => qb.SelectSingleNode(xpath).InnerText;
                Assert.Equal("123 N MAIN ST", field("//CustomerRet[ListID='" + Baker + "']/BillAddress/Addr2"));
                Assert.Equal("3003 N INDUSTRIAL ST", field("//VendorRet[Name='Hamlin Metal']/VendorAddress/Addr2"));
                Assert.Equal("47 PINE LN", field("//EmployeeRet[Name='Gregg O. Schneider']/EmployeeAddress/Addr1"));
                Assert.Equal("45 N RIVER ST", field("//OtherNameRet[Name='Lee, Tony']/OtherNameAddress/Addr2"));
                // The name contains an apostrophe, so the XPath literal is put in double quotes.
                Assert.Equal("77 PINE ST", field("//CustomerRet[Name=\"Zed's Diner\"]/BillAddress/Addr2"));
                // TalmeRia's record now carries the new customer's ListID.
                ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
                // Looking the record up by the ListID QuickBooks assigned shows that the new ID
                // was written back to the server.
                WsListdetailRecord record = new WsListdetailRecord { customerid = ServerFixture.Customer.ToString(), listpk = listPk, foreignid = field("//CustomerRet[Name=\"Zed's Diner\"]/ListID") };
                Assert.Equal("77 PINE ST", proxy.ListDetail.findEntityByForeignIdWs(record).deliveryaddressline1Answer);
                // The program's own import job is kept on TalmeRia's job control.
                Assert.Contains(proxy.Jobcontrol.findEntities(new JobcontrolRecord { reference = "Postal:" + listPk }, "findByReference"),
                    j => j.jobtypeid == 4317 && j.statusmessage == "Finished");
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void ImportWaitsWhileTalmeRiaIsStillExporting()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                ExportTests.SynchronizeNow(monitor);
                AddOnTalmeRia(server, list.ListPk.Value, "\"9 harbor road\",\"\",\"Bayshore CA 94326\",\"Harbor Freight\",\"\",\"TR200\"");
                ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
                // This job is stored under the same "Postal:" reference the import looks up, so
                // the run that follows finds it and waits on it.
                JobcontrolRecord export = proxy.Jobcontrol.createEntity(new JobcontrolRecord { reference = "Postal:" + list.ListPk, jobtypeid = 4301, statusid = 4400, runsequence = 900,
                    customerid = ServerFixture.Customer, storeid = ServerFixture.Store, start = DateTime.Now, active = true });

                // The tray icon's first menu item is clicked through Invoke, so the click runs on
                // the monitor's UI thread.
                monitor.Invoke(new MethodInvoker(monitor.Notify.ContextMenu.MenuItems[0].PerformClick));
                // Polls at most 300 times at 100 ms, about 30 seconds. If the text never appears,
                // the loop simply ends and the test goes on.
                for (int i = 0; i < 300 && !ExportTests.ProgressLog().Contains("Waiting on queued jobs"); i++)
                    Thread.Sleep(100);
                // The stored job gets a different status id. The assertion below checks that the
                // waiting run has not yet written the new vendor.
                export.statusid = 4402;
                proxy.Jobcontrol.storeEntity(export);
                Assert.DoesNotContain("Harbor Freight", File.ReadAllText(env.CompanyFile));
                // The user opens the progress window and presses Check Queue Now.
                Form progress = (Form)JobControl.Progress;
                // The form is shown and the button clicked on the form's own thread. The ampersand
                // in the text marks the button's mnemonic key.
                progress.Invoke(new MethodInvoker(() => { progress.Show(); ConflictTests.Buttons(progress).First(b => b.Text == "C&heck Queue Now").PerformClick(); }));
                // Waits up to 60 seconds for the job control to reach the Dead state.
                for (int i = 0; i < 600 && JobControl.State != SynchState.Dead; i++)
                    Thread.Sleep(100);

                XmlDocument qb = new XmlDocument();
                qb.Load(env.CompanyFile);
                // InnerText of the whole address element joins its lines, so Contains finds the
                // street on whichever line it was written.
                Assert.Contains("9 HARBOR RD", qb.SelectSingleNode("//VendorRet[Name='Harbor Freight']/VendorAddress").InnerText);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void ListRemovedFromTalmeRiaIsUploadedAgainInFull()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                ExportTests.SynchronizeNow(monitor);
                long removed = list.ListPk.Value;
                // Deleting the list on the server leaves the program's settings holding a ListPk
                // that no longer exists.
                ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password).List.removeEntity(new ListRecord { listpk = removed });

                ExportTests.SynchronizeNow(monitor);

                // After the second run, the settings hold a different ListPk, and the next line
                // shows that this list exists on the server, so the list was uploaded again.
                Assert.NotEqual(removed, list.ListPk);
                Assert.NotNull(ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password).List.findEntity(new ListRecord { listpk = list.ListPk }, "findByPrimaryKey"));
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void EmptyDownloadIsNotImportedAndTheExportIsRequestedAgain()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                ExportTests.SynchronizeNow(monitor);
                // The last run's download of the export came empty.
                string download = "SampleCompany_Vendor.enc.csv";
                // The stream that AddEncryption returns is closed at once, so the download holds
                // no records.
                QBAddressList.AddEncryption(File.Create(download)).Close();
                // Both flags claim that the export finished and was downloaded, so the next run
                // goes straight to importing this file.
                list.HasExported = list.HasDownloaded = true;

                ExportTests.SynchronizeNow(monitor);

                Assert.False(File.Exists(download));
                // The empty file is deleted and both flags are cleared, so the next run asks for
                // the export again.
                Assert.False(list.HasExported || list.HasDownloaded);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Theory]
        [InlineData("1748856600", 1, "Updated")]                            // unchanged in QuickBooks since the upload
        [InlineData("1", 1, "Conflict")]                                     // changed in QuickBooks and on TalmeRia
        [InlineData("1", 0, "No edit sequence match")]                       // changed in QuickBooks only
        [InlineData("1748856600", -1, "Has not changed since last sync")]   // not changed on TalmeRia since the last import
        public void EditSequenceAndModifiedTimeDecideWhatIsWritten(string editSequence, int hoursAfterLastImport, string outcome)
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate("Customer Billing").Lists["Customer Billing"];
            // Setting LastExport to now lets each row place Modified relative to it: 1 gives an
            // hour later, 0 the same instant, and -1 an hour earlier.
            list.LastExport = DateTime.UtcNow;

            // The lookup throws KeyNotFoundException if the importer raised no event for Baker.
            Assert.Equal(outcome, Import(list, null, Proposal(Baker, editSequence, "123 N MAIN ST", list.LastExport.AddHours(hoursAfterLastImport)))[Baker]);
        }

        [Fact]
        public void StaleEditSequenceFromQuickBooksIsReportedAndNothingIsWrittenOverTheEdit()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate("Customer Billing").Lists["Customer Billing"];
            // LastExport is left as integration set it, so every proposal is modified an hour
            // after it.
            DateTime modified = list.LastExport.AddHours(1);
            // While the program reads the records, the user saves Cook in QuickBooks.
            Action<Conflict> userEditsCook = c => ConflictTests.EditInQuickBooks(env.CompanyFile, Cook, "9 oak court");

            // Baker's edit sequence "1" raises a conflict, and the handler then saves Cook in the
            // company file, so Cook's edit sequence is stale by the time Cook is written.
            var outcome = Import(list, userEditsCook, Proposal(Baker, "1", "123 N MAIN ST", modified),
                Proposal(Cook, "1708005600", "1 MAIN ST", modified), Proposal(Abercrombie, "1704103200", "5647 CYPRESS HILL RD", modified));

            Assert.StartsWith("Error: Status code: 3200", outcome[Cook]);
            // The error on Cook does not stop the import; Abercrombie, written after it, is still
            // updated.
            Assert.Equal("Updated", outcome[Abercrombie]);
            // The user's edit is what remains in the file, not the proposed "1 MAIN ST".
            Assert.Equal("9 oak court", ConflictTests.Addr2(env.CompanyFile, Cook));
        }

        [Fact]
        public void ImportGoesOnWhenTalmeRiaKeepsNoJobForTheList()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                ExportTests.SynchronizeNow(monitor);
                AddOnTalmeRia(server, list.ListPk.Value, "\"9 harbor road\",\"\",\"Bayshore CA 94326\",\"Harbor Freight\",\"\",\"TR200\"");
                // TalmeRia has since filed away the list's job records.
                ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
                // Renaming every job to "Archived:" leaves nothing for a lookup by the "Postal:"
                // reference to find.
                foreach (JobcontrolRecord job in proxy.Jobcontrol.findEntities(new JobcontrolRecord { reference = "Postal:" + list.ListPk }, "findByReference"))
                {
                    job.reference = "Archived:" + list.ListPk;
                    proxy.Jobcontrol.storeEntity(job);
                }

                ExportTests.SynchronizeNow(monitor);

                XmlDocument qb = new XmlDocument();
                qb.Load(env.CompanyFile);
                Assert.Contains("9 HARBOR RD", qb.SelectSingleNode("//VendorRet[Name='Harbor Freight']/VendorAddress").InnerText);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Theory]
        [InlineData("Customer Billing")]
        [InlineData("Other")]
        public void RecordsCreatedOnTalmeRiaAreSkippedOnceQuickBooksHoldsAllTheNamesItCan(string listName)
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate(listName).Lists[listName];
            // The list gets a server ListPk from the fixture without running a synchronization.
            list.SetListPk(server.UploadList());
            AddOnTalmeRia(server, list.ListPk.Value, "\"77 pine street\",\"\",\"Bayshore CA 94326\",\"Zed's Diner\",\"\",\"TR301\"",
                "\"9 harbor road\",\"\",\"Bayshore CA 94326\",\"Harbor Freight\",\"\",\"TR302\"");
            // The company file holds the 14,500 names QuickBooks allows.
            XmlDocument qb = new XmlDocument();
            qb.Load(env.CompanyFile);
            // Counts the names of all four kinds already in the file, then adds inactive
            // other-name records up to 14,500. For example, n = 3 gives the ListID
            // "90000003-1704103200", which cannot clash with the 8000000x IDs.
            for (int n = qb.DocumentElement.SelectNodes("CustomerRet|VendorRet|EmployeeRet|OtherNameRet").Count; n < 14500; n++)
                qb.DocumentElement.AppendChild(qb.CreateElement("OtherNameRet")).InnerXml = "<ListID>" + (0x90000000 + n).ToString("X8") + "-1704103200</ListID><Name>Former " + n + "</Name><IsActive>false</IsActive>";
            qb.Save(env.CompanyFile);
            // Neither Foreign Id matches a ListID, so both records would have to be created. Their
            // edit sequences are empty.
            BasicOutputAddress zed = Proposal("TR301", "", "77 PINE ST", list.LastExport.AddHours(1)), harbor = Proposal("TR302", "", "9 HARBOR RD", list.LastExport.AddHours(1));
            // RecipientOrFirm gives the name that a created record would carry.
            zed.Inputs.RecipientOrFirm = "Zed's Diner";
            harbor.Inputs.RecipientOrFirm = "Harbor Freight";

            var outcome = Import(list, null, zed, harbor);

            // The first is refused for the list limit, and the second is not even tried.
            Assert.Contains(outcome.Values, m => m.StartsWith("Couldn't create record in QuickBooks: List limit reached"));
            Assert.Contains(outcome.Values, m => m.StartsWith("Couldn't add address: List limit reached"));
        }

        [Fact]
        public void WriteTakesTheCountOfAddressesFromTheOffset()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate("Customer Billing").Lists["Customer Billing"];
            // Every record is modified an hour before LastExport.
            list.LastExport = DateTime.UtcNow;
            DateTime before = list.LastExport.AddHours(-1);
            BasicOutputAddress[] records = { Proposal(Abercrombie, "1704103200", "5647 CYPRESS HILL RD", before), Proposal(Baker, "1748856600", "123 N MAIN ST", before), Proposal(Cook, "1708005600", "1 MAIN ST", before) };
            Dictionary<string, string> outcome = new Dictionary<string, string>();
            // The importer is built as Import builds it, but only skip events are recorded, so
            // each key shows a record that was written.
            IImporter importer = new QBAddressList(env.CompanyFile, list.LastSync, false, QBListType.CustomerBilling, IntegrationType.None, list).Importer;
            importer.OnAddressSkipped += (s, e) => outcome[e.OutputAddress.ForeignId] = e.OutputMessage;
            using (importer)
            {
                // Offset 1 and count 2 take Baker and Cook. Abercrombie, at index 0, is never
                // handed over and raises no event.
                importer.Write(records, 1, 2);
                importer.Flush();
            }

            // Ordinal order of the ListIDs puts Baker's 80000002 before Cook's 80000003.
            Assert.Equal(new[] { Baker, Cook }, outcome.Keys.OrderBy(id => id));
        }

        /// <summary>
        /// Writes TalmeRia's records into QuickBooks through the list's importer, as UpdateJob does, and returns what the
        /// importer reported for each.
        /// </summary>
        private static Dictionary<string, string> Import(AddressListSettings list, Action<Conflict> onConflict, params BasicOutputAddress[] records)
        {
            // The dictionary indexer overwrites earlier entries, so a record that raises several
            // events keeps the message of the last one.
            Dictionary<string, string> outcome = new Dictionary<string, string>();
            // GetListType picks the QuickBooks list type from the list's name, which makes the
            // helper work for any integrated list.
            IImporter importer = new QBAddressList(list.CompanySettings.CompanyFile, list.LastSync, false, QBAddressList.GetListType(list.Name), IntegrationType.None, list).Importer;
            importer.OnAddressUpdated += (s, e) => outcome[e.OutputAddress.ForeignId] = "Updated";
            importer.OnAddressSkipped += (s, e) => outcome[e.OutputAddress.ForeignId] = e.OutputMessage;
            importer.OnAddressError += (s, e) => outcome[e.OutputAddress.ForeignId] = "Error: " + e.OutputMessage;
            // The conflict is recorded before the caller's callback runs, so a callback that
            // changes the file acts between this record and the next.
            importer.OnConflict += (s, c) => { outcome[c.ForeignId] = "Conflict"; if (onConflict != null) onConflict(c); };
            using (importer)
            {
                // Flush runs before the using block disposes the importer, so buffered writes
                // reach the company file first.
                importer.Write(records, 0, records.Length);
                importer.Flush();
            }
            return outcome;
        }

        private static BasicOutputAddress Proposal(string listId, string editSequence, string street, DateTime modified)
        {
            // Only the ListID, edit sequence, street and modified time vary. Every proposal has
            // the same city, state, ZIP and a 'Y' DPV confirmation, and the edit sequence travels
            // in Userdata2.
            return new BasicOutputAddress { ForeignId = listId, Userdata2 = editSequence, DeliveryLine1 = street, City = "SPRINGFIELD", State = "IL", ZipCode = "62701", DpvConfInd = 'Y', Modified = modified };
        }

        /// <summary>
        /// Adds records on TalmeRia, as a user of its web pages does, in the columns of the program's upload.
        /// </summary>
        internal static void AddOnTalmeRia(ServerFixture server, long listPk, params string[] rows)
        {
            // The zip always goes to the same path in the working folder and is replaced on each
            // call.
            string zip = Path.GetFullPath("talmeria.zip");
            // The usings close the writer before the archive, so the CSV entry is complete before
            // the zip is finished and handed to MergeCurrent.
            using (ZipArchive archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("talmeria.csv").Open()))
            {
                // Each row must already be quoted CSV in this header's column order, because rows
                // are written as given.
                writer.WriteLine("\"DeliveryLine1\",\"DeliveryLine2\",\"Lastline\",\"Building Or Firm\",\"Unparsed Name\",\"Foreign Id\"");
                foreach (string row in rows)
                    writer.WriteLine(row);
            }
            // The rows are merged into the list with that ListPk under the fixture's user,
            // customer, store and company.
            server.Proxy().MergeCurrent(zip, ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk, false);
        }
    }
}
