/*
 * Tests the program's logging: the encrypted log and its rotation into oldlogs, the mail an
 * unhandled exception on another thread sends, a failed start reaching the Windows Forms
 * thread-exception handler, and the logging of a report that cannot be mailed. Log files are read
 * back through Encryption.CreateDecryptionStream with the user's file key. Mail is caught by a
 * small SMTP listener on loopback port 25. Tests that change Constants.Host, the SmtpHost setting
 * or event handlers set them back in finally.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalmeRia.Logs;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Util.Cryptography;
using TalmeRia.Webservices;
using Xunit;

namespace TalmeRia.Tests.Logs
{
    /// <summary>
    /// The encrypted log as Monitor starts it, its rotation, and the crash reports Program's handlers mail.
    /// </summary>
    [Collection("Server")]
    public class LogTests
    {
        private readonly ServerFixture server;

        public LogTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void LogIsEncryptedAndRotatesAtTheSizeLimit()
        {
            new ProgramEnvironment(server);
            string logs = Path.Combine(Directory.GetCurrentDirectory(), "logs");
            // The bootstrap log takes lines logged before the manager exists; the assert below
            // finds "starting" in startup.log.
            LogManager.AddBootstrapLog();
            Logger.Log("starting");
            UserSettings.Settings.GetFileEncKey();
            LogManager manager = new LogManager();
            LogManager.RemoveBootstrapLog();
            // The rotated file is named to the second; a later second keeps it from replacing the first.
            Thread.Sleep(1000);
            string line = new string('x', 200);
            // 4500 lines of 200 x's, over 900,000 characters before each line's added text, make
            // the file pass the size limit; the rotated file must then be between 999,998 and
            // 1,100,000 bytes.
            for (int i = 0; i < 4500; i++)
                Logger.Log(line);
            // The rotation runs on a pool thread once the write that crossed the limit is done.
            string oldLogs = Path.Combine(logs, "oldlogs");
            // Polls up to 100 times at 100 ms, about ten seconds, for the first rotated file to
            // appear.
            for (int i = 0; i < 100 && !(Directory.Exists(oldLogs) && Directory.GetFiles(oldLogs).Length > 0); i++)
                Thread.Sleep(100);
            // Logged after the rotation, this line must land in the new current file and not in
            // the rotated one.
            Logger.Log("after the rotation");
            manager.Dispose();

            Assert.Contains("starting", File.ReadAllText(Path.Combine(logs, "startup.log")));
            string old = Assert.Single(Directory.GetFiles(oldLogs));
            Assert.InRange(new FileInfo(old).Length, 999998, 1100000);
            // The rotated file, decrypted, must end with a full line of x's, so its last line is
            // complete.
            Assert.EndsWith(line + Environment.NewLine, Read(old));
            // The current log's file name ends in the user pk.
            string current = Assert.Single(Directory.GetFiles(logs, "dsintegrator_*_" + UserSettings.Settings.UserPk + ".log"));
            Assert.Contains("INFO: after the rotation", Read(current));
        }

        [Fact]
        public async Task ErrorOnAnotherThreadIsMailed()
        {
            new ProgramEnvironment(server);
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 25);
            smtp.Start();
            Task<string> mail = Task.Run(() => Receive(smtp));
            // The settings class is reached by reflection, and its SmtpHost value is changed in
            // memory only.
            SettingsBase settings = (SettingsBase)typeof(LogManager).Assembly.GetType("TalmeRia.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["SmtpHost"] = "127.0.0.1";
            try
            {
                // The private unhandled-exception handler is invoked directly with IsTerminating
                // true, as the runtime would call it for a worker thread's exception.
                typeof(LogManager).Assembly.GetType("TalmeRia.Core.Program").GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { null, new UnhandledExceptionEventArgs(new InvalidOperationException("broken on a worker"), true) });
            }
            finally
            {
                // The host is put back so later tests do not send to the loopback listener.
                settings["SmtpHost"] = "smtp.mailer.example";
                smtp.Stop();
            }
            string received = await mail;
            // The subject carries the user name in parentheses, and the body holds the exception's
            // type and message.
            Assert.Contains("Subject: DAQI ERROR: (" + ServerFixture.User + ")", received);
            Assert.Contains("System.InvalidOperationException: broken on a worker", received);
        }

        [Fact]
        public void FailedStartReachesTheUiErrorHandler()
        {
            new ProgramEnvironment(server);
            // Nothing listens there; the cached proxy is dropped so the next one is built for it.
            Constants.Host = "localhost:1";
            ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password).Dispose();
            Exception caught = null;
            ThreadExceptionEventHandler handler = (sender, e) => { caught = e.Exception; Application.ExitThread(); };
            // The monitor runs in its own STA thread with a message loop; the handler records the
            // exception and ends the loop, so Join can return.
            Thread ui = new Thread(() => { Application.ThreadException += handler; Application.Run(new TalmeRia.Core.Monitor()); });
            ui.SetApartmentState(ApartmentState.STA);
            try
            {
                ui.Start();
                Assert.True(ui.Join(TimeSpan.FromSeconds(30)));
                // Failing to reach the host surfaces as a WebException from the monitor's start.
                Assert.IsType<WebException>(caught);
            }
            finally
            {
                Application.ThreadException -= handler;
                // The bootstrap log left by the failed start is removed, and the host and cached
                // proxy are restored for later tests.
                LogManager.RemoveBootstrapLog();
                Constants.Host = server.Host;
                ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password).Dispose();
            }
        }

        [Fact]
        public void ReportThatCannotBeSentIsLogged()
        {
            new ProgramEnvironment(server);
            UserSettings.Settings.GetFileEncKey();
            LogManager manager = new LogManager();
            // The setting's default host does not resolve.
            LogManager.EmailException(new InvalidOperationException("not mailed"), "no mail server", ServerFixture.User);
            string log = Assert.Single(Directory.GetFiles(Path.Combine(Directory.GetCurrentDirectory(), "logs"), "dsintegrator_*.log"));
            // What is logged reaches the file at once, not only when the log is closed.
            Assert.NotEqual(0, new FileInfo(log).Length);
            manager.Dispose();
            // The logged text joins the user name in parentheses directly to the message.
            Assert.Contains("Failed to send error report: (" + ServerFixture.User + ")no mail server", Read(log));
        }

        /// <summary>
        /// Takes one mail as an SMTP server would and returns its DATA.
        /// </summary>
        private static string Receive(TcpListener listener)
        {
            // Serves one connection: it greets with 220, answers DATA with 354 and then collects
            // lines up to the lone dot, answers each command with 250, and sends 221 at QUIT or
            // when the client closes.
            using (TcpClient client = listener.AcceptTcpClient())
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder data = new StringBuilder();
                writer.WriteLine("220 test");
                for (string command = reader.ReadLine(); command != null && !command.StartsWith("QUIT"); command = reader.ReadLine())
                {
                    if (command.StartsWith("DATA"))
                    {
                        writer.WriteLine("354 go on");
                        for (string line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                            data.AppendLine(line);
                    }
                    writer.WriteLine("250 ok");
                }
                writer.WriteLine("221 bye");
                return data.ToString();
            }
        }

        private static string Read(string file)
        {
            // Wraps the file in a decryption stream keyed with the user's file key and reads it
            // whole as text.
            using (Stream stream = Encryption.CreateDecryptionStream(File.OpenRead(file), UserSettings.Settings.GetFileEncKey()))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
