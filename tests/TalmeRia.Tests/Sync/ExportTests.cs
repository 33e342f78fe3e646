/*
 * Runs synchronizations through the tray menu's Synchronize Now item and checks which records the
 * service holds by downloading each list back. Other tests drive single parts directly: the
 * exporter that reads the company file, the full-sync rule, user field mappings, the address
 * parser, and the batch importer and writer that build the upload. The company file is XML and is
 * edited in place before a run to add, remove or change records. SynchronizeNow clicks the item on
 * the tray form's thread, then polls the static JobControl.State until it is Dead. Tests that set
 * the state to Synching themselves set it back to Dead in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TalmeRia.AddressLists;
using TalmeRia.Core;
using TalmeRia.Integration;
using Monitor = TalmeRia.Core.Monitor;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Util.Cryptography;
using Xunit;

namespace TalmeRia.Tests.Sync
{
    [Collection("Server")]
    public class ExportTests
    {
        private readonly ServerFixture server;

        public ExportTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SynchronizeNowUploadsEveryListAndMergesChanges()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                // All four lists are integrated and go up in the same run.
                CompanySettings company = env.Integrate("Customer Billing", "Vendor", "Employee", "Other");
                // The progress window is shown, and so stays open after the run.
                UserSettings.Settings.ShowDialog = true;
                SynchronizeNow(monitor);

                Assert.Contains("Synchronization complete", ProgressLog());
                // The tray balloon that tells so closes by itself, on a timer of the program's UI thread.
                Form balloon = Ui.WaitFor<Form>("Synchronization complete");
                // Waits up to 10 seconds for the balloon to hide.
                Ui.Until(() => !balloon.Visible, 10);
                AssertListHolds(company, "Customer Billing", "80000001", "80000002", "80000003", "80000004");
                AssertListHolds(company, "Vendor", "80000006", "80000007", "80000008");
                AssertListHolds(company, "Employee", "80000009", "8000000A", "8000000B");
                AssertListHolds(company, "Other", "8000000C", "8000000D");
                AddressListSettings vendors = company.Lists["Vendor"];
                // The report holds the run's last export of the list, which found nothing left to send once the corrections
                // were written back.
                Assert.Equal(new long[] { monitor.JobControl.RunSequence, 3, 0, 0 }, new long[] { vendors.Report.RunSequence, vendors.Report.TotalItems, vendors.Report.ExportProcessed, vendors.Report.Sent });
                // The list key is kept to show that the second run updates the same list rather
                // than making a new one.
                long vendorPk = vendors.ListPk.Value;

                // The user adds a vendor in QuickBooks; the next sync imports the corrections and then merges the changes.
                XmlDocument file = new XmlDocument();
                file.Load(env.CompanyFile);
                // A copy of the first vendor, inserted before it, gets a new ListID and name, and
                // TimeModified is set to now.
                XmlElement vendor = (XmlElement)file.DocumentElement.InsertBefore(file.SelectSingleNode("//VendorRet").CloneNode(true), file.SelectSingleNode("//VendorRet"));
                vendor["ListID"].InnerText = "8000000E-1765000000";
                vendor["Name"].InnerText = vendor["FullName"].InnerText = vendor["CompanyName"].InnerText = vendor["VendorAddress"]["Addr1"].InnerText = "Zeta Supply";
                vendor["TimeModified"].InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                file.Save(env.CompanyFile);
                SynchronizeNow(monitor);

                // The key is unchanged, so the vendor list was updated in place, and it now holds
                // four rows.
                Assert.Equal(vendorPk, vendors.ListPk);
                AssertListHolds(company, "Vendor", "80000006", "80000007", "80000008", "8000000E");
            }
            finally
            {
                Ui.Quit(monitor);
            }
            // The run's logs went to the service: no failure of the upload was logged.
            string log = string.Concat(Directory.GetFiles("logs", "dsintegrator*.log").Select(Decrypt));
            Assert.DoesNotContain("AttachFile", log);
            Assert.DoesNotContain("CreateDocumentMaster", log);
            Assert.NotEmpty(Directory.GetFiles(Path.Combine("logs", "oldlogs"), "*.zip"));
        }

        [Fact]
        public void CustomersWithBothAddressesAreAllRead()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            // The last customer gets a shipping address too.
            XmlDocument file = new XmlDocument();
            file.Load(env.CompanyFile);
            XmlNode jacobsen = file.SelectSingleNode("//CustomerRet[ListID='80000004-1704103200']");
            // A ShipAddress element holding a copy of the billing address is inserted right after
            // BillAddress.
            jacobsen.InsertAfter(file.CreateElement("ShipAddress"), jacobsen["BillAddress"]).InnerXml = jacobsen["BillAddress"].InnerXml;
            file.Save(env.CompanyFile);
            AddressListSettings list = env.Integrate("Customer").Lists["Customer"];
            // The exporter comes from a QBAddressList for any customer type, reading from the
            // list's last sync.
            IExporter exporter = new QBAddressList(env.CompanyFile, list.LastSync, true, QBListType.AnyCustomer, UserSettings.Settings.IntegrationType, list).Exporter;
            List<string> read = new List<string>();
            // Reading runs with the state set to Synching; finally sets it back to Dead and
            // disposes of the exporter.
            JobControl.State = SynchState.Synching;
            try
            {
                // A buffer smaller than the list, so the customers come in several sets.
                BasicAddress[] buffer = new BasicAddress[3];
                // Read returns how many slots it filled, and the loop ends when it returns 0; only
                // the first n slots are kept, because later slots can still hold the previous set.
                for (int n; (n = exporter.Read(buffer, 0, buffer.Length)) > 0; )
                    read.AddRange(buffer.Take(n).Select(a => a.ForeignId.Substring(0, 8) + " " + a.Userdata8));
            }
            finally
            {
                JobControl.State = SynchState.Dead;
                exporter.Dispose();
            }

            // Each customer gives a billing and then a shipping address, with Userdata8 naming
            // which, in ListID order: eight addresses from four customers.
            Assert.Equal(new[] { "80000001 Billing", "80000001 Shipping", "80000002 Billing", "80000002 Shipping", "80000003 Billing", "80000003 Shipping", "80000004 Billing", "80000004 Shipping" }, read);
        }

        [Theory]
        [InlineData(true, 0, 1, true)]      // the list is flagged for a full sync
        [InlineData(false, null, 0, true)]  // never synchronized
        [InlineData(false, 0, 0, false)]    // synchronized an hour ago
        [InlineData(false, 3, 1, true)]     // three months and an hour ago
        [InlineData(false, -3, 0, true)]    // not yet uploaded: two hours short of three months is enough
        [InlineData(false, -3, 1, false)]
        public void FullSyncAfterThreeMonthsOrWhenFlagged(bool flagged, int? months, int uploadCount, bool full)
        {
            new ProgramEnvironment(null);
            // No server is needed: IsFullSync is tested on a bare list setting.
            AddressListSettings list = new AddressListSettings(new CompanySettings("Books.QBW"));
            list.Name = "Vendor";
            list.FullSync = flagged;
            list.UploadCount = uploadCount;
            // A negative count of months stands for that many months less two hours.
            list.LastSync = months == null ? new DateTime(1971, 1, 1) : months < 0 ? DateTime.Now.AddMonths(months.Value).AddHours(2) : DateTime.Now.AddMonths(-months.Value).AddHours(-1);

            // As the data runs: a flagged list is full. An hour old with no upload is not full.
            // Three months and an hour old is full. With no upload, three months less two hours is
            // already full, but with one upload it is not.
            Assert.Equal(full, QBAddressList.IsFullSync(list, UserSettings.Settings.IntegrationType));
        }

        [Fact]
        public void UserMappingsFillTheMappedFields()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            XmlDocument file = new XmlDocument();
            file.Load(env.CompanyFile);
            // The vendor gets a Phone element, which the mapping below selects by ListID.
            file.SelectSingleNode("//VendorRet[ListID='80000006-1704103200']").AppendChild(file.CreateElement("Phone")).InnerText = "555-0142";
            file.Save(env.CompanyFile);
            AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
            list.UserMappings.Add(new UserMapping { LocalField = "Phone", LocalQuery = "//VendorRet[ListID=$id]/Phone", RemoteField = "Userdata6" });
            // Userdata6 must get the mapped phone while Userdata4 still holds "Materials".
            Assert.Equal(new[] { "Materials", "555-0142" }, Read(env, list).Where(a => a.ForeignId.StartsWith("80000006")).Select(a => new[] { a.Userdata4, a.Userdata6 }).Single());

            list.UserMappings.Add(new UserMapping { LocalField = "Phone", LocalQuery = "//VendorRet[ListID=$id]/Phone", RemoteField = "Userdata9" });
            // Once a second mapping of Phone to Userdata9 is added, the read throws
            // TalmeRiaException.
            Assert.Throws<TalmeRiaException>(() => Read(env, list));
        }

        [Theory]
        // the contact's line, then the street
        [InlineData(new[] { "Kristy Abercrombie", "5647 cypress hill road", null, null }, null, "Kristy Abercrombie", "Kristy", "Abercrombie", "Kristy Abercrombie||5647 cypress hill road||Kristy|Abercrombie")]
        // the name in other casing and spacing keeps the line's casing
        [InlineData(new[] { "BRIAN  COOK", "1 Main St", null, null }, null, null, "Brian", "Cook", "||1 Main St||BRIAN|COOK")]
        // the company line, then two street lines
        [InlineData(new[] { "Baker's Supply", "Attn: Ann Baker", "400 south 2nd street", null }, "Baker's Supply", "Ann Baker", "Ann", "Baker", "|Baker's Supply|Attn: Ann Baker|400 south 2nd street||")]
        // four lines: name, firm, two street lines
        [InlineData(new[] { "Jo Ng", "Ng Labs", "9 Elm St", "Suite 2" }, null, null, null, null, "Jo Ng|Ng Labs|9 Elm St|Suite 2||")]
        // no line matches a name: street, firm and name from the bottom up
        [InlineData(new[] { "Mr J Smith", "Smith & Sons", "7 Oak Rd", null }, "Smith and Sons", "John Smith", "John", "Smith", "Mr J Smith|Smith & Sons|7 Oak Rd|||")]
        public void ParserSplitsNamesAndLines(string[] addressLines, string company, string contact, string first, string last, string expected)
        {
            // City, state and ZIP are appended as the last three lines, and Lastline must come
            // back as them joined by spaces.
            BasicAddress address = new AddressParser().Parse(addressLines.Concat(new[] { "Bayshore", "CA", "94326" }).ToArray(), company, contact, first, "", last, "Name", "80000001-1");

            Assert.Equal(expected, string.Join("|", address.UnparsedName, address.RecipientOrFirm, address.DeliveryLine1, address.DeliveryLine2, address.First, address.Last));
            Assert.Equal("Bayshore CA 94326", address.Lastline);
        }

        [Fact]
        public void EmptyListIsNotUploadedAndStaysDueForAFullSync()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            XmlDocument file = new XmlDocument();
            file.Load(env.CompanyFile);
            // Every OtherNameRet is removed, so the Other list reads as empty.
            foreach (XmlNode other in file.SelectNodes("//OtherNameRet"))
                other.ParentNode.RemoveChild(other);
            file.Save(env.CompanyFile);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Other").Lists["Other"];
                // The progress window is shown, and so stays open after the run.
                UserSettings.Settings.ShowDialog = true;
                SynchronizeNow(monitor);

                Assert.Contains("No addresses to upload to TalmeRia.", ProgressLog());
                Assert.Contains("Synchronization complete", ProgressLog());
                // With nothing uploaded the list has no key, its next job is still an ExtractJob,
                // and FullSync stays set.
                Assert.Null(list.ListPk);
                Assert.True(QBAddressList.GetJob(list, list.CompanySettings) is TalmeRia.Jobs.ExtractJob && list.FullSync);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void CancelledRunUploadsNothing()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            // QuickBooks is busy, so the export waits in its first request.
            object quickBooks = typeof(Interop.QBFC6.QBSessionManager).Assembly.GetType("Interop.QBFC6.CompanyFile").GetField("FileLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                // The progress window is shown, and so stays open after the run.
                UserSettings.Settings.ShowDialog = true;
                lock (quickBooks)
                {
                    // Clicks the item on the tray form's thread, but does not wait for the run as
                    // SynchronizeNow does.
                    monitor.Invoke(new MethodInvoker(SynchronizeNowItem(monitor).PerformClick));
                    // Waits up to 30 seconds for "Exporting" in the log, then half a second more,
                    // so the cancel comes while the export is waiting.
                    for (int i = 0; i < 300 && !ProgressLog().Contains("Exporting"); i++)
                        Thread.Sleep(100);
                    Thread.Sleep(500);
                    // What the progress window's Cancel button does once the user confirms.
                    monitor.JobControl.Cancel();
                }
                // The lock is released before the wait, so the export can go on and see the
                // cancel.
                WaitForTheRun();

                Assert.Contains("Cancellation complete", ProgressLog());
                Assert.DoesNotContain("The synchronization was canceled", ProgressLog());
                Assert.Null(list.ListPk);
                // LastSync keeps the never-synced value, so the cancelled run recorded no sync.
                Assert.Equal(new DateTime(1971, 1, 1), list.LastSync.Date);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void RefusedLoginStopsTheRun()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            Monitor monitor = Ui.StartMonitor();
            try
            {
                AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
                // The progress window is shown, and so stays open after the run.
                UserSettings.Settings.ShowDialog = true;
                // The password was changed on the service since the program started.
                UserSettings.Settings.UncheckedLogin(ServerFixture.User, "changed");
                SynchronizeNow(monitor);

                // The run logs the refusal and never completes, leaving the list with no key and
                // not uploaded.
                Assert.Contains("Invalid user name or password.", ProgressLog());
                Assert.DoesNotContain("Synchronization complete", ProgressLog());
                Assert.Null(list.ListPk);
                Assert.False(list.HasUploaded);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void ExportFileIsAppendedToAndAnEmptyOneIsRemoved()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            AddressListSettings list = env.Integrate("Vendor").Lists["Vendor"];
            // The credential ties the importers to the company file, the list and its company
            // settings.
            ListCredential credential = new ListCredential { CompanyFile = env.CompanyFile, ListSettings = list, Settings = list.CompanySettings };
            string file = QBAddressList.GetExportFileName(list, env.CompanyFile);
            BasicAddress[] vendors = { Address("80000006-1704103200", "3003 north industrial street"), Address("80000007-1704103200", "45 river road") };
            Monitor monitor = Ui.StartMonitor();
            // No run has shown the progress window yet.
            typeof(JobControl).GetField("progress", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The importers are used with the state set to Synching.
            JobControl.State = SynchState.Synching;
            try
            {
                // An importer that writes nothing and flushes leaves no export file.
                using (BatchImporter empty = new BatchImporter(file, credential, null, true))
                    empty.Flush();
                Assert.False(File.Exists(file));
                // The first importer writes only the first vendor and is disposed without Flush.
                // The next one is built with false instead of true, writes the second vendor and
                // flushes, and the list then holds both.
                using (BatchImporter first = new BatchImporter(file, credential, null, true))
                    first.Write(vendors, 0, 1);
                using (BatchImporter more = new BatchImporter(file, credential, null, false))
                {
                    more.Write(vendors, 1, 1);
                    more.Flush();
                }
            }
            finally
            {
                JobControl.State = SynchState.Dead;
                Ui.Quit(monitor);
            }

            // Checked after Quit, through a download from the service.
            AssertListHolds(list.CompanySettings, "Vendor", "80000006", "80000007");
        }

        [Fact]
        public void BatchWriterAppendsUnderOneHeaderAndLeavesAnEmptyFileFree()
        {
            new ProgramEnvironment(server);
            BatchWriter.Host = server.Host;
            // Builds a writer for the fixture's account and batch.csv; only keepCurrent changes
            // between calls.
            Func<bool, BatchWriter> writer = keepCurrent => new BatchWriter(ServerFixture.User, ServerFixture.Password, "", ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, 82207, "batch.csv", null, keepCurrent, false);
            // Nothing put: nothing to upload.
            Assert.Throws<FileNotFoundException>(() => writer(false).Flush());
            BatchWriter first = writer(false);
            first.Put(Address("80000006-1704103200", "3003 north industrial street"));
            first.Close();
            // The second writer, with keepCurrent true, adds to what the first one closed; its
            // Flush returns the list key used for the download.
            BatchWriter more = writer(true);
            more.Put(Address("80000007-1704103200", "45 river road"));

            string csv = Download(more.Flush().Value);

            // Two data rows under one header: non-blank lines minus one.
            Assert.Equal(2, csv.Split('\n').Count(line => line.Trim().Length > 0) - 1);
            Assert.All(new[] { "80000006", "80000007" }, id => Assert.Contains("\"" + id + "-", csv));
        }

        private static BasicAddress Address(string listId, string street)
        {
            // A vendor address whose firm is named after the ListID's first eight characters, with
            // one fixed last line.
            return new BasicAddress { ForeignId = listId, RecipientOrFirm = "Vendor " + listId.Substring(0, 8), DeliveryLine1 = street, City = "Bayshore", State = "CA", ZipCode = "94326", Lastline = "Bayshore CA 94326" };
        }

        /// <summary>
        /// Clicks Synchronize Now in the tray menu and waits for the run to end.
        /// </summary>
        internal static void SynchronizeNow(Monitor monitor)
        {
            // Invoke runs the click on the tray form's thread; WaitForTheRun then allows up to 120
            // seconds, 1200 sleeps of 100 ms, and asserts the state is Dead.
            monitor.Invoke(new MethodInvoker(SynchronizeNowItem(monitor).PerformClick));
            WaitForTheRun();
        }

        private static MenuItem SynchronizeNowItem(Monitor monitor)
        {
            // First throws if no menu item has exactly this text.
            return monitor.Notify.ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "Synchronize Now");
        }

        private static void WaitForTheRun()
        {
            for (int i = 0; i < 1200 && JobControl.State != SynchState.Dead; i++)
                Thread.Sleep(100);
            Assert.Equal(SynchState.Dead, JobControl.State);
        }

        /// <summary>
        /// The text of the progress window's log.
        /// </summary>
        internal static string ProgressLog()
        {
            Form progress = JobControl.Progress as Form;
            Func<string> text = () => progress.Controls.Find("progressLog", true)[0].Text;
            // Returns empty text when there is no progress form; once the form has a handle, the
            // read is invoked on its thread.
            return progress == null ? "" : progress.IsHandleCreated ? (string)progress.Invoke(text) : text();
        }

        private static List<BasicAddress> Read(ProgramEnvironment env, AddressListSettings list)
        {
            JobControl.State = SynchState.Synching;
            try
            {
                // A single Read into a 100-slot buffer, so at most 100 addresses come back.
                using (QBAddressList addressList = new QBAddressList(env.CompanyFile, list.LastSync, true, QBAddressList.GetListType(list.Name), UserSettings.Settings.IntegrationType, list))
                {
                    BasicAddress[] buffer = new BasicAddress[100];
                    return buffer.Take(addressList.Exporter.Read(buffer, 0, buffer.Length)).ToList();
                }
            }
            finally
            {
                JobControl.State = SynchState.Dead;
            }
        }

        private void AssertListHolds(CompanySettings company, string list, params string[] ids)
        {
            string csv = Download(company.Lists[list].ListPk.Value);
            // The row count is the non-blank lines minus the header; each ListID must open a
            // quoted field and be followed by a dash.
            Assert.Equal(ids.Length, csv.Split('\n').Count(line => line.Trim().Length > 0) - 1);
            Assert.All(ids, id => Assert.Contains("\"" + id + "-", csv));
        }

        private string Download(long listPk)
        {
            TalmeRiaProxy proxy = server.Proxy();
            // ExportList is called before DownloadFileNow streams the zip into memory; the text is
            // read from the zip's export-response.txt entry.
            proxy.ExportList(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk);
            MemoryStream zip = new MemoryStream();
            proxy.DownloadFileNow(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk, zip, null);
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip.ToArray())))
            using (StreamReader reader = new StreamReader(archive.GetEntry("export-response.txt").Open()))
                return reader.ReadToEnd();
        }

        private static string Decrypt(string file)
        {
            // Decrypts a log file with the settings' file key and returns its text.
            using (Stream stream = Encryption.CreateDecryptionStream(File.OpenRead(file), UserSettings.Settings.GetFileEncKey()))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
