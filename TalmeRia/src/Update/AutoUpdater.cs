/*
 * Keeps the program current from an XML manifest: a single instance checks it at start and then
 * once a day, and downloads the update listed for the running version into the "updates" folder.
 * The download is named after its target version and checksum, and the next construction or
 * InstallUpdates call checks it against that name. InstallUpdates records the update in user
 * settings and runs a zip, MSP or MSI installer chosen by extension, then restarts or quits. Zip
 * installs keep .bak copies of replaced files, which Commit deletes and RollbackUpdate restores,
 * each checking the last history entry against the running version. The timer and CheckNow share
 * one lock, so manifest reads and downloads never overlap.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using TalmeRia.Logs;
using TalmeRia.Resources;
using TalmeRia.Core;
using System.Collections;
using TalmeRia.Native;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using TalmeRia.Settings;
using TalmeRia.IO;
using System.Globalization;

namespace TalmeRia.Update
{
    class AutoUpdater
    {
        /// <summary>
        /// Matched exactly against manifest Version ids, and by substring against an update file's
        /// version prefix in fileReady.
        /// </summary>
        private string currentVersion;
        /// <summary>
        /// Set from the file name by fileReady and reset to null on each of its calls;
        /// InstallUpdates parses it as the target version, so it is only valid right after
        /// fileReady.
        /// </summary>
        private string currentUpgradeVersion;
        private string manifest;
        /// <summary>
        /// A relative path, so it resolves against the process's current directory rather than
        /// programDirectory.
        /// </summary>
        private static string updateDirectory = "updates";
        private static string programDirectory = Application.StartupPath; //where zip updates unpack and their .bak copies lie
        /// <summary>
        /// Held in a field for the life of the instance; it fires once at once and then every 24
        /// hours.
        /// </summary>
        private System.Threading.Timer intervalTimer;

        /// <summary>
        /// Set only at the end of the first constructor, so a second construction throws and
        /// GetInstance returns null until then.
        /// </summary>
        private static AutoUpdater self = null;

        public AutoUpdater(string currentVersion, string manifest)
        {
            if (self == null)
            {
                this.currentVersion = currentVersion;
                this.manifest = manifest;
                try
                {
                    // A download left from an earlier run is installed before the timer starts.
                    // Failures are logged and emailed but construction goes on; a successful
                    // install may restart or quit the program from inside this constructor.
                    InstallUpdates();
                }
                catch (Exception e)
                {
                    LogManager.EmailException(e, "Error installing updates.", JobControl.Settings.Username);
                    Logger.LogException(e);
                }

                TimeSpan period = new TimeSpan(1, 0, 0, 0);//every day

                // Period 86,400,000 ms, which fits in an int; due time 0 makes the first manifest
                // check run straight away on a thread-pool thread.
                intervalTimer = new System.Threading.Timer(new TimerCallback(TimerTick), null, 0, (int)period.TotalMilliseconds);
                
                self = this;
            }
            else throw new InvalidOperationException("Singleton already created");
        }

        private void TimerTick(object o)
        {
            try
            {
                // Same lock as CheckNow, so a manual check and a timer tick never read the
                // manifest or download at the same time.
                lock (locker)
                {
                    ReadManifestXml(manifest);
                }
            }
            catch (ThreadInterruptedException) { }
            catch (Exception e)
            {
                // Failures are logged and emailed and never rethrown, since an exception leaving a
                // timer callback would end the process; an interrupt is ignored silently.
                Logger.LogException(e);
                String message = TalmeRia.Resources.Messages.AutoUpdaterError;
                LogManager.EmailException(e, message, JobControl.Settings.Username);
            }
        }

        private object locker = new object();
        public bool CheckNow()
        {
            lock (locker)
            {
                // True when the manifest produced a valid download, or when an already verified
                // file is waiting. The second check runs only if the first is false, and it also
                // resets currentUpgradeVersion.
                if (ReadManifestXml(manifest) || fileReady() != null)
                {
                    return true;
                }
                return false;
            }
        }

        private bool ReadManifestXml(String url)
        {
            try
            {
                // The argument may be a file path or a URL; the reader fetches it itself.
                using (XmlTextReader textReader = new XmlTextReader(url))
                {
                    // No external resources named by the document are resolved.
                    textReader.XmlResolver = null;
                    textReader.Read();
                    while (textReader.Read())
                    {
                        textReader.MoveToElement();
                        // Scans every element for a Version with an id; the first whose id equals
                        // currentVersion exactly decides the result, and with no match the method
                        // returns false.
                        if (textReader.Name.Equals("Version") && textReader.MoveToAttribute("id"))
                        {
                            String id = textReader.Value;
                            if (currentVersion.Equals(id))
                            {
                                // MoveToAttribute left the reader on the attribute; it must be
                                // back on the element before ReadSubtree.
                                textReader.MoveToElement();
                                return ReadVersionXml(textReader.ReadSubtree());
                            }
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Logger.LogException(e);
                LogManager.EmailException(e, TalmeRia.Resources.Messages.AutoUpdaterError, "");
            }
            catch (FormatException e)
            {
                Logger.LogException(e);
                LogManager.EmailException(e, TalmeRia.Resources.Messages.AutoUpdaterError, "");
            }
            catch (WebException e)
            {
                // A timeout is treated as "no update this time" and returns false without a
                // report; other web errors are logged and emailed and also return false.
                if (e.Message.Contains("The operation has timed out"))
                {
                    return false;
                }
                Logger.LogException(e);
                LogManager.EmailException(e, TalmeRia.Resources.Messages.AutoUpdaterError, "");
            }
            catch (InvalidOperationException e)
            {
                Logger.LogException(e);
                LogManager.EmailException(e, TalmeRia.Resources.Messages.AutoUpdaterError, "");
            }
            catch (Exception e)
            {
                // Unlike the specific catches above, an unexpected exception is rethrown after
                // reporting; TimerTick catches it.
                if (e.Message.Contains("The operation has timed out"))
                {
                    return false;
                }
                Logger.LogException(e);
                LogManager.EmailException(e, TalmeRia.Resources.Messages.AutoUpdaterError, "");
                throw;
            }
            return false;
        }

        /// <summary>
        /// Reads the version of the manifest.xml file
        /// </summary>
        /// <param name="textReader">XML reader loaded at the version node.</param>
        /// <returns>True if updates are to be installed</returns>
        private bool ReadVersionXml(XmlReader textReader)
        {
            // Each of Location, Next and Crc32 keeps the last text seen in the subtree; a missing
            // element leaves its value null.
            String location = null, next = null, checksum = null;
            while (textReader.Read())
            {
                textReader.MoveToElement();
                if (textReader.Name.Equals("Location"))
                {
                    location = textReader.ReadString();
                }
                else if (textReader.Name.Equals("Next"))
                {
                    next = textReader.ReadString();
                }
                else if (textReader.Name.Equals("Crc32"))
                {
                    checksum = textReader.ReadString();
                }
            }

            // Without a location nothing is downloaded and the result is false.
            if (location != null && location != "")
            {
                String updateDir = updateDirectory;
                if (Directory.Exists(updateDir)) { }
                else { Directory.CreateDirectory(updateDir); }

                String extension = Path.GetExtension(location);

                // Name is next version, underscore, checksum, then the location's extension; e.g.
                // Next "2.1.0", Crc32 "1A2B" and a ".zip" location give "updates\2.1.0_1A2B.zip",
                // the form fileReady parses back.
                String fileName = String.Intern(next + "_" + checksum + extension);
                fileName = String.Intern(updateDir + "\\" + Path.GetFileName(fileName));
                try
                {
                    // An existing file with this name counts as already downloaded. DownloadFile
                    // deletes a bad download itself, so the second check tells whether this one
                    // succeeded.
                    if (!File.Exists(fileName))
                    {
                        DownloadFile(fileName, location, checksum);
                    }
                    if (File.Exists(fileName))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // Removes a partial file before rethrowing, so no later check mistakes it for
                    // a finished download.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    throw;
                }
            }

            return false;
        }

        private void DownloadFile(String fileName, String uri, String expectedChecksum)
        {
            WebRequest request = WebRequest.Create(uri);
            using (WebResponse response = request.GetResponse())
            {
                // Kept outside the try only so the finally can log how far the download got.
                long fileLength = 0;
                long readCount = 0;
                bool fileException = false;
                try
                {
                    // Streams the response in 4096-byte chunks into a file that is created or
                    // truncated.
                    using (BinaryReader reader = new BinaryReader(response.GetResponseStream()))
                    using (FileStream outputStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[4096];
                        int count = 0;
                        readCount = 0;
                        fileLength = response.ContentLength;
                        while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outputStream.Write(buffer, 0, count);
                            readCount += count;
                        }
                    }
                }
                catch (Exception)
                {
                    fileException = true;
                    throw;
                }
                finally
                {
                    // Runs even after a failure: hashes what was written, formats it as uppercase
                    // hexadecimal and compares it to the manifest text by exact match. On a
                    // mismatch or exception the file is deleted, so the caller finds no file.
                    String checksum = FileManager.Checksum(fileName).ToString("X",
                       CultureInfo.InvariantCulture.NumberFormat);
                    if (fileException || !checksum.Equals(expectedChecksum))
                    {
                        Logger.LogFine("Update " + fileName + " failed to download in its entirety " + readCount + " of " + fileLength + " bytes read.  Checksum " + checksum + " Expected checksum: " + expectedChecksum);
                        File.Delete(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Checks to see if there is an update ready to install.
        /// </summary>
        /// <returns>The full path to the update to install, or null if there are
        /// no updates.</returns>
        private String fileReady()
        {
            // Reset first so it stays null whenever no usable file is found.
            currentUpgradeVersion = null;
            try
            {
                DirectoryInfo dir = new DirectoryInfo(updateDirectory);
                if (dir.Exists)
                {
                    FileInfo currentFileInfo = null;
                    // Keeps the file with the latest creation time; on a tie the first one listed
                    // stays.
                    foreach (FileInfo file in dir.GetFiles())
                    {
                        if (currentFileInfo != null)
                        {
                            if (file.CreationTime > currentFileInfo.CreationTime) currentFileInfo = file;
                        }
                        else currentFileInfo = file;
                    }
                    if (currentFileInfo != null)
                    {
                        // The version prefix ends at the first underscore, e.g. "2.1.0_1A2B.zip"
                        // gives "2.1.0". A name without one gives -1, Substring throws, and the
                        // file is deleted as a legacy name.
                        int iupgrade = currentFileInfo.Name.IndexOf("_");
                        String upgrade = null;
                        try
                        {
                            upgrade = currentFileInfo.Name.Substring(0, iupgrade);
                            currentUpgradeVersion = upgrade;
                        }
                        catch (ArgumentOutOfRangeException) //thrown when the name format is out of date
                        {
                            Logger.LogFine("Couldn't update from legacy file " + currentFileInfo.Name);
                            File.Delete(currentFileInfo.FullName);
                            return null;
                        }

                        // A substring test, not equality: a prefix of "2.1" also matches a running
                        // "2.1.0". A match empties the whole folder.
                        if (currentVersion.Contains(upgrade))
                        {
                            Logger.LogFine("Found update file with version " + upgrade + " but already updated");
                            //remove old cruft
                            foreach (FileInfo file in dir.GetFiles())
                            {
                                file.Delete();
                            }
                            return null;
                        }
                        else
                        {
                            // The checksum sits between the first underscore and the extension:
                            // for "2.1.0_1A2B.zip", start is 6, ".zip" is at 10, length is 4,
                            // giving "1A2B".
                            int start = currentFileInfo.Name.IndexOf("_") + 1;
                            String ext = currentFileInfo.Extension;
                            int length = currentFileInfo.Name.IndexOf(ext) - start;
                            String file_checksum = null;
                            String recorded_checksum = null;
                            try
                            {
                                // Recomputes the hex checksum of the file on disk so it can be
                                // compared with the one recorded in the name.
                                file_checksum = FileManager.Checksum(currentFileInfo.FullName).ToString("X");
                                recorded_checksum = currentFileInfo.Name.Substring(
                                    start, length);
                            }
                            catch (ArgumentOutOfRangeException e)
                            {
                                // The name has no valid checksum span: the details are attached to
                                // the exception or logged, and the file is deleted.
                                String details = "Name: " + currentFileInfo.Name + Environment.NewLine +
                                "Start: " + start + " Length: " + length;
                                if (e.Data != null)
                                {
                                    e.Data.Add(String.Intern("details"), details);
                                }
                                else
                                {
                                    Logger.Log(details);
                                }
                                Logger.LogException(e);
                                File.Delete(currentFileInfo.FullName);
                                return null;
                            }
                            // An exact, case-sensitive comparison; a mismatch deletes the file so
                            // it is not tried again.
                            if (!file_checksum.Equals(recorded_checksum))
                            {
                                Logger.LogFine("Couldn't update from file " + currentFileInfo.Name + " checksum (" +
                                    file_checksum + ") does not match the expected checksum (" +
                                    recorded_checksum + ")");
                                File.Delete(currentFileInfo.FullName);
                                return null;
                            }
                            // Only a file whose name parses and whose content matches its recorded
                            // checksum is returned.
                            return currentFileInfo.FullName;
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The shared signature of the three installers, so InstallUpdates can choose one by
        /// extension and call it once.
        /// </summary>
        public delegate void UpdateDaqi(String currentUpdate);

        /// <summary>
        /// Installs the updates if they are ready.
        /// </summary>
        public void InstallUpdates()
        {
            // Restarts after a successful install.
            InstallUpdates(true);
        }

        /// <summary>
        /// Install updates..
        /// </summary>
        /// <param name="restart">Determines wether or not to restart after an update.</param>
        public void InstallUpdates(bool restart)
        {
            String currentUpdate = fileReady();
            if (currentUpdate != null)
            {
                String extension = Path.GetExtension(currentUpdate);
                Logger.LogFine("Updating from (" + currentVersion + ") to (" + currentUpgradeVersion + ")  upgrade type(" + extension + ")");
                // Both strings must parse as a Version such as "2.1.0", otherwise the Version
                // constructor throws before any settings change.
                Version from = new Version(currentVersion);
                Version to = new Version(currentUpgradeVersion);
                UpdateInfo upgradeInfo = new UpdateInfo(from, to);

                // Only an MSI sets this: the program then quits and leaves the running installer
                // to finish, instead of relaunching itself.
                bool systemRestart = false;
                UpdateDaqi updateDelegate = null;

                // The extension is compared in lower case; an unknown one logs and returns before
                // anything is recorded.
                switch (extension.ToLower(CultureInfo.InvariantCulture))
                {
                    case ".zip":
                        upgradeInfo.LastUpdateType = UpdateType.Zip;
                        updateDelegate = InstallZipUpdates;
                        break;
                    case ".msp":
                        upgradeInfo.LastUpdateType = UpdateType.Msp;
                        updateDelegate = InstallMspUpdates;
                        break;
                    case ".msi":
                        upgradeInfo.LastUpdateType = UpdateType.Msi;
                        updateDelegate = InstallMsiUpdates;
                        systemRestart = true;
                        break;
                    default:
                        Logger.Log("No updates to install.  Invalid file format \"" + extension + "\"");
                        return;
                }

                if (updateDelegate != null)
                {
                    // History and the Updating flag are saved before the installer runs, so Commit
                    // and RollbackUpdate can later compare the running version with this entry's
                    // ToVersion and FromVersion.
                    UserSettings.Settings.UpdateHistory.Add(upgradeInfo);
                    UserSettings.Settings.Updating = true;
                    JobControl.Settings.Save();

                    // If the installer throws, the lines below are skipped: Updating stays true
                    // and the folder is not cleared.
                    updateDelegate(currentUpdate);

                    UserSettings.Settings.Updating = false;
                    UserSettings.Settings.DidExitForUpdate = true;
                    UserSettings.Settings.Save();

                    // Empties the update folder so fileReady does not offer the same file again.
                    ClearUpdateDirectory();

                    if (restart)
                    {
                        TalmeRia.Core.Monitor monitor = TalmeRia.Core.Monitor.GetInstance();
                        if (systemRestart)
                        {
                            // Start arguments are saved for the next start, since this path quits
                            // instead of relaunching with them.
                            UserSettings.Settings.LastStartArgs = monitor.ArgList;
                            UserSettings.Settings.Save();
                            monitor.Quit();
                        }
                        else
                        {
                            monitor.RestartDaqi(monitor.ArgList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Installs a .msi update
        /// </summary>
        public void InstallMsiUpdates(String currentUpdate)
        {
            // The file is moved, not copied, to a random temp name, so it leaves the update folder
            // whatever happens next.
            String tempPath = Path.GetTempPath();
            String fileName = Path.GetRandomFileName();
            String newPath = tempPath + fileName + ".msi";

            File.Move(currentUpdate, newPath);

            try
            {
                // Opens the package through cmd /c and its file association, passing /qb! and a
                // DAQIUPDATE=1 property; the method returns without waiting for the installer.
                ProcessStartInfo psi = new ProcessStartInfo("cmd", "/c \"" + newPath + "\" /qb! DAQIUPDATE=1");
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.UseShellExecute = true;
                psi.Domain = Process.GetCurrentProcess().StartInfo.Domain;
                Process proc = Process.Start(psi);
            }
            catch (MsiUpdateException e)
            {
                if (e.Data != null)
                {
                    e.Data.Add("CurrentUpdate", currentUpdate);
                }
            }
        }

        /// <summary>
        /// Installs a .msp update
        /// </summary>
        public void InstallMspUpdates(String currentUpdate)
        {
            String tempPath = Path.GetTempPath();
            String fileName = Path.GetRandomFileName();
            String newPath = tempPath + fileName + ".msp";

            // Moved out of the update folder to a random temp name before patching.
            File.Move(currentUpdate, newPath);

            try
            {
                // Applies the patch synchronously; a failure gets the original path in Data and is
                // rethrown, so InstallUpdates skips its follow-up steps.
                ApplyPatch(newPath, null);
            }
            catch (MsiUpdateException e)
            {
                if (e.Data != null)
                {
                    e.Data.Add("CurrentUpdate", currentUpdate);
                }
                throw;
            }
        }

        /// <summary>
        /// INstalls a .zip update
        /// </summary>
        public void InstallZipUpdates(String currentUpdate)
        {
            String tempPath = Path.GetTempPath();
            String fileName = Path.GetRandomFileName();
            String newPath = tempPath + fileName + ".zip";

            // The archive is moved to a random temp name and read from there.
            File.Move(currentUpdate, newPath);

            using (ZipInputStream zis = new ZipInputStream(File.Open
                (newPath, FileMode.Open)))
            {
                try
                {
                    // A full path ending in a separator, so the prefix test below cannot match a
                    // sibling folder whose name begins the same, e.g. "C:\App" against
                    // "C:\AppOld".
                    String baseDir = Path.GetFullPath(programDirectory);
                    if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    {
                        baseDir += Path.DirectorySeparatorChar;
                    }
                    ZipEntry entry;
                    while ((entry = zis.GetNextEntry()) != null)
                    {
                        // Each entry must resolve inside baseDir; an entry such as "..\x.dll"
                        // lands outside, aborts the install and triggers the rollback.
                        String path = Path.GetFullPath(programDirectory + "\\" + entry.Name);
                        if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Update entry \"" + entry.Name + "\" is outside the application folder.");
                        }

                        if (path != null && path.Length > 0)
                        {
                            // Parent folders are created for every entry, including directory
                            // entries, which then need nothing more.
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            if (entry.IsDirectory)
                            {
                                continue;
                            }
                            // An existing file is renamed to .bak, replacing any older .bak, so
                            // RollbackUpdate can restore it and Commit can delete it.
                            if (File.Exists(path))
                            {
                                if (File.Exists(path + ".bak"))
                                {
                                    File.Delete(path + ".bak");
                                }
                                File.Move(path, path + ".bak");
                            }
                            using (FileStream fileOutput = File.Create(path))
                            {
                                int size = 2048;
                                byte[] buffer = new byte[2048];
                                while (true)
                                {
                                    // Read returns bytes of the current entry only and 0 at its
                                    // end, which ends this file.
                                    size = zis.Read(buffer, 0, buffer.Length);
                                    if (size > 0)
                                    {
                                        fileOutput.Write(buffer, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // RollbackUpdate restores the .bak files only when the last history entry's
                    // FromVersion equals the running version; InstallUpdates recorded that entry
                    // before calling this. The temp zip is left in place.
                    RollbackUpdate();
                    throw;
                }
            }
            // The temp copy is removed only after a complete extraction.
            if (File.Exists(newPath))
            {
                File.Delete(newPath);
            }
        }

        private static void ClearUpdateDirectory()
        {
            // Per-file errors are logged, so one locked file does not stop the rest from being
            // deleted.
            DirectoryInfo info = new DirectoryInfo(UpdateDirectory);
            if (info.Exists)
            {
                FileInfo[] files = info.GetFiles();
                foreach (FileInfo file in files)
                {
                    try
                    {
                        File.Delete(file.FullName);
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Commit() should be called on every startup of the TalmeRia Client if there
        /// is no problems installing the latest version.  Commit() allows updates to
        /// be installed.
        /// </summary>
        public static void Commit()
        {
            Logger.LogFine("Commiting update");

            UpdateType currentUpdateType = UpdateType.Zip;
            bool preformUpdate = false;

            // Acts only when the last history entry targeted the version now running, or when
            // there is no history; e.g. entry 2.0 to 2.1, running 2.1, deletes the backups, while
            // running 2.0 does nothing.
            if (UserSettings.Settings.UpdateHistory.Count > 0)
            {
                IList<UpdateInfo> history = UserSettings.Settings.UpdateHistory;
                UpdateInfo updateInfo = history[history.Count - 1];

                Version current = new Version(UserSettings.Settings.CurrentVersion);
                if (current.Equals(updateInfo.ToVersion))
                {
                    preformUpdate = true;
                    currentUpdateType = updateInfo.LastUpdateType;
                }
            }
            else
            {
                preformUpdate = true;
                currentUpdateType = UpdateType.Zip;
            }

            // Only zip updates leave .bak files, so other update types clean nothing here.
            if (preformUpdate && currentUpdateType == UpdateType.Zip)
            {
                //delete old backup files (.bak)
                DirectoryInfo dir = new DirectoryInfo(programDirectory);
                // Only the top level of the program folder is searched.
                FileInfo[] files = dir.GetFiles("*.bak");
                foreach (FileInfo file in files)
                {
                    String fileName = file.FullName;
                    try
                    {
                        // ArgumentException and IOException are logged per file; other exceptions
                        // propagate.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch (ArgumentException e)
                    {
                        Logger.LogException(e);
                    }
                    catch (IOException e)
                    {
                        Logger.LogException(e);
                    }
                }

                //delete previous update files
                dir = new DirectoryInfo(updateDirectory);
                // Also empties the update folder, since its files belong to an update already
                // installed.
                if (dir.Exists)
                {
                    files = dir.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        try
                        {
                            File.Delete(file.FullName);
                        }
                        catch (ArgumentException e)
                        {
                            Logger.LogException(e);
                        }
                        catch (IOException e)
                        {
                            Logger.LogException(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method finds the previour update and restores the .bak files overwriting
        /// the current files in the dir.
        /// </summary>
        public static void RollbackUpdate()
        {
            Logger.LogFine("Rolling back update");

            UpdateType currentUpdateType = UpdateType.Zip;
            bool preformUpdate = false;

            // Mirrors Commit but compares the running version with FromVersion: entry 2.0 to 2.1
            // while still running 2.0 means the zip update did not take, so the backups are
            // restored.
            if (UserSettings.Settings.UpdateHistory.Count > 0)
            {
                IList<UpdateInfo> history = UserSettings.Settings.UpdateHistory;
                UpdateInfo updateInfo = history[history.Count - 1];

                Version current = new Version(UserSettings.Settings.CurrentVersion);
                if (current.Equals(updateInfo.FromVersion))
                {
                    preformUpdate = true;
                    currentUpdateType = updateInfo.LastUpdateType;
                }
            }
            else
            {
                preformUpdate = true;
                currentUpdateType = UpdateType.Zip;
            }

            if (preformUpdate && currentUpdateType == UpdateType.Zip)
            {
                // find backups renaming them back to their original file name
                DirectoryInfo dir = new DirectoryInfo(programDirectory);
                FileInfo[] files = dir.GetFiles("*.bak");
                foreach (FileInfo file in files)
                {
                    // Strips the four-character ".bak", e.g. "App.dll.bak" becomes "App.dll".
                    String fileName = file.FullName.Remove(file.FullName.Length - 4);

                    // The current file is moved aside to .old, replacing any older .old, so the
                    // backup can take its name.
                    if (File.Exists(fileName))
                    {
                        //delete files that might have been overwriten if an update was attempted
                        if (File.Exists(fileName + ".old"))
                        {
                            File.Delete(fileName + ".old");
                        }
                        File.Move(fileName, fileName + ".old");
                    }
                    File.Move(fileName + ".bak", fileName);
                }
            }
            // Updating is cleared even when nothing was restored.
            UserSettings.Settings.Updating = false;
            JobControl.Settings.Save();
        }

        #region Native Code
        private static void ApplyPatch(string patchPath, string commandLineProperties)
        {
            // Applies the patch with the default install type and the given properties, then
            // checks the returned code.
            uint ret = TalmeRia.Native.NativeMethods.MsiApplyPatch(patchPath, null, InstallType.INSTALLTYPE_DEFAULT, commandLineProperties);

            // Plain success and both reboot success codes are accepted; any other code becomes an
            // MsiUpdateException carrying it.
            if ((ret != ErrorCodes.ERROR_SUCCESS) &&
                (ret != ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED) &&
                (ret != ErrorCodes.ERROR_SUCCESS_REBOOT_INITIATED))

                throw new MsiUpdateException(ret);

            Logger.Log("ApplyPatch exited with code: " + ret);
        }

        private static void InstallMsi(string msiPath, string commandLineProperties, InstallUILevel level)
        {
            // Sets the installer UI level for this process, with no owner window, before
            // installing.
            TalmeRia.Native.NativeMethods.MsiSetInternalUI(level, IntPtr.Zero);

            uint ret = TalmeRia.Native.NativeMethods.MsiInstallProduct(msiPath, commandLineProperties);

            // The same accepted return codes as ApplyPatch.
            if ((ret != ErrorCodes.ERROR_SUCCESS) &&
                (ret != ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED) &&
                (ret != ErrorCodes.ERROR_SUCCESS_REBOOT_INITIATED))

                throw new MsiUpdateException(ret);

            Logger.Log("InstallMsi exited with code: " + ret);
        }
        #endregion

        #region Properties
        public static string UpdateDirectory
        {
            // The relative folder name, resolved against the current directory.
            get { return AutoUpdater.updateDirectory; }
        }

        public static AutoUpdater GetInstance()
        {
            // Null until the first constructor has finished.
            return self;
        }
        #endregion
    }
}
