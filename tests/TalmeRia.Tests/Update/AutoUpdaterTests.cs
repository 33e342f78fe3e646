using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using TalmeRia.Core;
using TalmeRia.Gui;
using Monitor = TalmeRia.Core.Monitor;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Tests.Setup;
using TalmeRia.Tests.Sync;
using Xunit;

namespace TalmeRia.Tests.Update
{
    /// <summary>
    /// Automatic updates from manifest.xml (served over HTTP) and release.zip in the program environment's folder,
    /// unpacked into its program folder; the move of an older version's login in the registry.
    /// </summary>
    [Collection("Server")]
    public class AutoUpdaterTests
    {
        private const string Next = "1.4.12.0";
        private static readonly Type Updater = typeof(UserSettings).Assembly.GetType("TalmeRia.Update.AutoUpdater");
        private readonly ServerFixture server;

        public AutoUpdaterTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void UpdateNowInstallsTheZipOverTheProgramAndRestartsIt()
        {
            ProgramEnvironment env = new ProgramEnvironment(server);
            string kept = Path.Combine(env.ProgramFolder, "kept.txt"), added = Path.Combine(env.ProgramFolder, "sub", "added.txt");
            File.WriteAllText(kept, "old");
            // A folder entry, and a file in a folder the zip has no entry for.
            Publish(env, null, "kept.txt", "new", "docs/", "", "sub/added.txt", "added");
            UpdateSite site = new UpdateSite(env);
            ((System.Configuration.ApplicationSettingsBase)Updater.Assembly.GetType("TalmeRia.Properties.Settings").GetProperty("Default").GetValue(null))["UpdateManifest"] = site.Manifest;
            Monitor monitor = Ui.StartMonitor();
            try
            {
                object updater = null;
                Ui.Until(() => (updater = Updater.GetMethod("GetInstance").Invoke(null, null)) != null);
                site.WaitForTheTimer(updater);
                IAsyncResult click = monitor.BeginInvoke(new MethodInvoker(delegate
                {
                    typeof(Preferences).GetMethod("btnUpdateNow_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Preferences(), new object[] { null, EventArgs.Empty });
                }));
                Assert.True(click.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)));

                Assert.Equal("new", File.ReadAllText(kept));
                Assert.Equal("old", File.ReadAllText(kept + ".bak"));
                Assert.Equal("added", File.ReadAllText(added));
                Assert.True(Directory.Exists(Path.Combine(env.ProgramFolder, "docs")));
                Assert.Empty(Directory.GetFiles(Path.Combine(env.Folder, "updates")));
                Assert.False(monitor.Notify.Visible);
                Assert.Equal(1, DetachRestarts());
                ProgramEnvironment.ReloadSettings();
                Assert.Equal(new Version(Next), UserSettings.Settings.UpdateHistory.Last().ToVersion);
                Assert.True(UserSettings.Settings.DidExitForUpdate);
            }
            finally
            {
                DetachRestarts();
                Ui.Quit(monitor, !monitor.Notify.Visible);
                site.Dispose();
            }
        }

        [Theory]
        [InlineData(true)] // a download whose CRC-32 is not the manifest's
        [InlineData(false)] // the manifest names no version after this one
        public void CheckNowFindsNoUpdateAndKeepsNoDownload(bool corrupt)
        {
            ProgramEnvironment env = new ProgramEnvironment(null);
            if (corrupt)
                Publish(env, "0", "added.txt", "added");
            else
                File.WriteAllText(Path.Combine(env.Folder, "manifest.xml"), "<Manifest><Version id=\"" + UserSettings.Settings.CurrentVersion + "\"/></Manifest>");
            using (UpdateSite site = new UpdateSite(env))
            {
                object updater = Activator.CreateInstance(Updater, UserSettings.Settings.CurrentVersion, site.Manifest);
                site.WaitForTheTimer(updater);

                Assert.False((bool)Updater.GetMethod("CheckNow").Invoke(updater, null));
                Assert.Empty(Directory.Exists("updates") ? Directory.GetFiles("updates") : new string[0]);
            }
        }

        [Fact]
        public void DailyCheckOfAMalformedManifestEndsWithoutAnError()
        {
            ProgramEnvironment env = new ProgramEnvironment(null);
            File.WriteAllText(Path.Combine(env.Folder, "manifest.xml"), "<Manifest/>");
            new JobControl(null); // the check mails its error with JobControl's settings
            using (UpdateSite site = new UpdateSite(env))
            {
                object updater = Activator.CreateInstance(Updater, UserSettings.Settings.CurrentVersion, site.Manifest);
                site.WaitForTheTimer(updater);
                File.WriteAllText(Path.Combine(env.Folder, "manifest.xml"), "<Manifest><Version");
                // The next day's tick, as the timer's thread runs it: an error thrown there would end the program.
                Updater.GetMethod("TimerTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(updater, new object[] { null });
            }
        }

        [Fact]
        public void AZipFailingHalfwayIsRolledBack()
        {
            ProgramEnvironment env = new ProgramEnvironment(null);
            string kept = Path.Combine(env.ProgramFolder, "kept.txt");
            File.WriteAllText(kept, "old");
            Publish(env, null, "kept.txt", "new", "../outside.txt", "outside");
            new JobControl(null); // Monitor makes JobControl, whose settings the updater saves, before the updater
            Exception error;
            using (UpdateSite site = new UpdateSite(env))
            {
                object updater = Activator.CreateInstance(Updater, UserSettings.Settings.CurrentVersion, site.Manifest);
                site.WaitForTheTimer(updater);
                Assert.True((bool)Updater.GetMethod("CheckNow").Invoke(updater, null));

                error = Assert.Throws<TargetInvocationException>(() => Updater.GetMethod("InstallUpdates", new[] { typeof(bool) }).Invoke(updater, new object[] { false }));
            }
            Assert.IsType<IOException>(error.InnerException);
            Assert.Equal("old", File.ReadAllText(kept));
            Assert.False(File.Exists(kept + ".bak"));
            Assert.False(UserSettings.Settings.Updating);
        }

        [Fact]
        public void MigrationTakesTheLoginFromTheOldKeyThatHoldsIt()
        {
            // The oldest key holds the login, the 1.4 key only other values.
            using (RegistryKey user = Registry.CurrentUser.CreateSubKey("TalmeRia\\user"))
                user.SetValue("name", "old-user");
            using (RegistryKey version = Registry.CurrentUser.CreateSubKey("Software\\TalmeRia\\TalmeRia Address Quality Integrator\\1.4"))
                version.SetValue("other", "1");
            try
            {
                Assert.True((bool)Updater.Assembly.GetType("TalmeRia.Update.UpdateMigration").GetMethod("MoveRegKeys", Type.EmptyTypes).Invoke(null, null));
                using (RegistryKey user = Application.UserAppDataRegistry.OpenSubKey("user"))
                    Assert.Equal("old-user", user.GetValue("name"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("TalmeRia", false);
                Registry.CurrentUser.DeleteSubKeyTree("Software\\TalmeRia\\TalmeRia Address Quality Integrator\\1.4", false);
                using (RegistryKey app = Application.UserAppDataRegistry)
                    app.DeleteSubKeyTree("user", false);
            }
        }

        /// <summary>
        /// Writes release.zip holding the given (name, text) pairs, and manifest.xml naming it as the version after the
        /// running one, with the zip's CRC-32 or the given one.
        /// </summary>
        private static void Publish(ProgramEnvironment env, string crc, params string[] entries)
        {
            string zip = Path.Combine(env.Folder, "release.zip");
            using (ZipOutputStream output = new ZipOutputStream(File.Create(zip)))
                for (int i = 0; i < entries.Length; i += 2)
                {
                    output.PutNextEntry(new ZipEntry(entries[i]));
                    byte[] text = Encoding.UTF8.GetBytes(entries[i + 1]);
                    output.Write(text, 0, text.Length);
                }
            File.WriteAllText(Path.Combine(env.Folder, "manifest.xml"), "<Manifest><Version id=\"" + UserSettings.Settings.CurrentVersion + "\"><Next>" + Next
                + "</Next><Location>" + new Uri(zip).AbsoluteUri + "</Location><Crc32>" + (crc ?? Crc32(File.ReadAllBytes(zip)).ToString("X")) + "</Crc32></Version></Manifest>");
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return ~crc;
        }

        /// <summary>
        /// The update site: serves the environment's manifest.xml over HTTP and counts its reads. An AutoUpdater checks
        /// for updates at once on its timer's own thread as well, downloading into the working folder, which the next test
        /// changes: the test waits for that check to end before it goes on.
        /// </summary>
        private sealed class UpdateSite : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly string folder;
            private int reads;

            public UpdateSite(ProgramEnvironment env)
            {
                folder = env.Folder;
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                string site = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
                free.Stop();
                Manifest = site + "manifest.xml";
                listener.Prefixes.Add(site);
                listener.Start();
                listener.BeginGetContext(Serve, null);
            }

            public string Manifest { get; private set; }

            private void Serve(IAsyncResult request)
            {
                try
                {
                    HttpListenerContext context = listener.EndGetContext(request);
                    listener.BeginGetContext(Serve, null);
                    // The reader holds the updater's lock until its check has ended.
                    Interlocked.Increment(ref reads);
                    byte[] manifest = File.ReadAllBytes(Path.Combine(folder, "manifest.xml"));
                    context.Response.OutputStream.Write(manifest, 0, manifest.Length);
                    context.Response.Close();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    // closed at the end of the test
                }
            }

            /// <summary>
            /// Waits until the updater's timer has read the manifest and its check has ended.
            /// </summary>
            public void WaitForTheTimer(object updater)
            {
                Ui.Until(() => reads > 0);
                lock (Updater.GetField("locker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(updater)) { }
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Removes the restarts Monitor.RestartDaqi left to run when this process ends, so none starts; returns their number.
        /// </summary>
        private static int DetachRestarts()
        {
            EventHandler exit = (EventHandler)typeof(AppDomain).GetField("ProcessExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            int count = 0;
            foreach (EventHandler handler in exit == null ? new Delegate[0] : exit.GetInvocationList())
                if (handler.Method.DeclaringType.FullName.StartsWith(typeof(Monitor).FullName + "+"))
                {
                    AppDomain.CurrentDomain.ProcessExit -= handler;
                    count++;
                }
            return count;
        }
    }
}
