/*
 * Runs the TalmeRiaProxy calls the program uses, end to end, against the shared test service. In
 * one test an uploaded list is exported, and its result zip is downloaded and read. In another, a
 * file is attached with notes and a callback, and both must come back unchanged in the service's
 * page. The last test renews a logon whose session cookies were wiped, under a chosen customer,
 * store and company. Each test uploads its own list through ServerFixture.UploadList, so no test
 * depends on another's data.
 */
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using TalmeRia.Integration;
using Xunit;

namespace TalmeRia.Tests.Service
{
    [Collection("Server")]
    public class IntegrationTests
    {
        private readonly ServerFixture server;

        public IntegrationTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void UploadedListIsCorrectedExportedAndDownloaded()
        {
            long listPk = server.UploadList();
            TalmeRiaProxy proxy = server.Proxy();

            // GetStatistics right after this call must already read "Export Finished", so the
            // export has to be complete when ExportList returns.
            proxy.ExportList(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk);
            Statistics stats = proxy.GetStatistics(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk);
            Assert.Equal("Export Finished", stats.Status);
            // Of the two uploaded addresses, only the first, with a street number and a city line,
            // is expected to count as good.
            Assert.Equal(1, stats.Good);

            MemoryStream zip = new MemoryStream();
            // The zip is written into a MemoryStream, and ZipArchive is then given a new stream
            // over those bytes, which starts reading at position zero.
            proxy.DownloadFileNow(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk, zip, null);
            string csv;
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip.ToArray())))
            using (StreamReader reader = new StreamReader(archive.GetEntry("export-response.txt").Open()))
            {
                csv = reader.ReadToEnd();
            }
            Assert.Contains("\"QB-1\",\"Customer\"", csv);
            // The row for QB-1 must hold the corrected, upper-cased address fields, followed by
            // the "Y" flag.
            Assert.Contains("\"ACME CO\",\"123 N MAIN ST\",\"APT 4\",\"SPRINGFIELD\",\"IL\",\"62704-1234\",\"Y\"", csv);
        }

        [Fact]
        public void AttachedFileKeepsItsNotesAndCallback()
        {
            long listPk = server.UploadList();
            string file = Path.Combine(Path.GetTempPath(), "notes.txt");
            File.WriteAllText(file, "report");
            // The notes mix a non-ASCII letter, a tab and a newline, and the callback holds a
            // query with '&'. Any lost or altered encoding would show in these characters.
            string notes = "Checked by Zo\u00eb\tline one\nline two", callback = "https://example.test/done?list=" + listPk + "&step=2";

            string page = server.Proxy().AttachFile(file, ServerFixture.User, ServerFixture.Password, listPk.ToString(), "com.ds.ejbr.ListRecord", "compressedlogs", AttachDocumentType.File, callback, notes);

            // The returned page is HTML-encoded, so it is decoded before the notes and callback
            // are looked for in their paragraphs.
            Assert.Contains("<p>" + notes + "</p><p>" + callback + "</p>", WebUtility.HtmlDecode(page));
        }

        [Fact]
        public void SessionThatExpiresWhileSwitchingLogsOnAgainUnderTheChosenStoreAndCustomer()
        {
            TalmeRiaProxy proxy = server.Proxy();
            proxy.SetLogOn(ServerFixture.User, ServerFixture.Password, -1, -1, -1);
            // The service forgets the session: the proxy's cookies no longer name one.
            object session = ((IDictionary)typeof(TalmeRiaProxy).GetField("_users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proxy))[ServerFixture.User];
            session.GetType().GetProperty("Cookies").SetValue(session, new CookieContainer());

            // This logon must notice the lost session and log on again itself, under the given
            // customer, store and company.
            proxy.SetLogOn(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company);

            // -1 keeps the customer just chosen, which an upload needs.
            Assert.True(server.UploadList("Books_Vendors", proxy, -1, -1, -1) > 0);
        }
    }
}
