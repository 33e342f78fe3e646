using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using TalmeRia.Integration;
using Xunit;

namespace TalmeRia.Tests.Service
{
    /// <summary>
    /// Builds and starts the replacement TalmeRia service (stubs/TalmeRiaServer/run.sh) on a free
    /// port, points the program and the integration library at it, and stops it afterwards.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string User = "tester";
        public const string Password = "secret";
        // The company, store and customer the replacement service gives its user.
        public const long Company = 1, Store = 2, Customer = 3;

        private readonly Process server;

        public string Host { get; private set; }

        public ServerFixture()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            ProcessStartInfo start = new ProcessStartInfo("bash", "stubs/TalmeRiaServer/run.sh " + port + " " + User + " " + Password);
            start.WorkingDirectory = RepositoryRoot();
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            StringBuilder output = new StringBuilder();
            ManualResetEvent started = new ManualResetEvent(false);
            server = new Process { StartInfo = start, EnableRaisingEvents = true };
            server.OutputDataReceived += (sender, e) =>
            {
                lock (output) output.AppendLine(e.Data);
                if (e.Data == null || e.Data.StartsWith("TalmeRia replacement service on")) started.Set();
            };
            server.Start();
            server.BeginOutputReadLine();
            if (!started.WaitOne(TimeSpan.FromMinutes(5)) || server.HasExited)
            {
                Dispose();
                lock (output) throw new InvalidOperationException("The replacement service did not start:" + Environment.NewLine + output);
            }

            Host = "localhost:" + port;
            TalmeRia.Webservices.Constants.Host = Host;
        }

        public TalmeRiaProxy Proxy()
        {
            TalmeRiaProxy proxy = new TalmeRiaProxy();
            proxy.Host = Host;
            return proxy;
        }

        /// <summary>
        /// Uploads two addresses in the columns the program writes as a list of the given name and returns the new list's pk;
        /// by default through a new proxy, under the user's customer, store and company.
        /// </summary>
        public long UploadList(string name = "Books_Customers", TalmeRiaProxy proxy = null, long customer = Customer, long store = Store, long company = Company)
        {
            string csv = "\"DeliveryLine1\",\"DeliveryLine2\",\"Lastline\",\"Building Or Firm\",\"Unparsed Name\",\"Foreign Id\",\"Userdata 1\",\"Userdata 2\",\"Userdata 3\",\"Userdata 4\",\"Userdata 5\",\"Userdata 6\",\"Userdata 7\",\"Userdata 8\",\"First\",\"Middle\",\"Last\"\r\n"
                + "\"123 north main street\",\"apartment 4\",\"Springfield, IL 62704-1234\",\"Acme Co.\",\"Jane Roe\",\"QB-1\",\"Customer\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"Jane\",\"\",\"Roe\"\r\n"
                + "\"no number road\",\"\",\"Nowhere\",\"\",\"John Doe\",\"QB-2\",\"Customer\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\"\r\n";
            string zip = Path.Combine(Path.GetTempPath(), name + ".csv.zip");
            using (ZipArchive archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name + ".csv").Open()))
            {
                writer.Write(csv);
            }
            return (proxy ?? Proxy()).UploadFile(zip, null, User, Password, customer, store, company, 82207);
        }

        /// <summary>
        /// The checkout holding this file, found from the source path or, where the build maps
        /// source paths, from the working or test directory.
        /// </summary>
        private static string RepositoryRoot([CallerFilePath] string thisFile = "")
        {
            foreach (string start in new[] { Path.GetDirectoryName(thisFile), Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory })
            {
                for (string dir = start; !string.IsNullOrEmpty(dir); dir = Path.GetDirectoryName(dir))
                {
                    if (File.Exists(Path.Combine(dir, "stubs/TalmeRiaServer/run.sh")))
                    {
                        return dir;
                    }
                }
            }
            throw new DirectoryNotFoundException("stubs/TalmeRiaServer/run.sh not found");
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
                server.WaitForExit();
            }
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
