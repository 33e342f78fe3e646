using System.IO;
using System.IO.Compression;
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

            proxy.ExportList(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk);
            Statistics stats = proxy.GetStatistics(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk);
            Assert.Equal("Export Finished", stats.Status);
            Assert.Equal(1, stats.Good);

            MemoryStream zip = new MemoryStream();
            proxy.DownloadFileNow(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk, zip, null);
            string csv;
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip.ToArray())))
            using (StreamReader reader = new StreamReader(archive.GetEntry("export-response.txt").Open()))
            {
                csv = reader.ReadToEnd();
            }
            Assert.Contains("\"QB-1\",\"Customer\"", csv);
            Assert.Contains("\"ACME CO\",\"123 N MAIN ST\",\"APT 4\",\"SPRINGFIELD\",\"IL\",\"62704-1234\",\"Y\"", csv);
        }
    }
}
