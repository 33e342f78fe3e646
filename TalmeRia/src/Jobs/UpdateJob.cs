/*
 * Imports one address list from the server into a company file, moving it through stages kept as
 * flags on listCredential.ListSettings. Run first checks whether the server has changes newer than
 * LastExport, or whether a download or ForceUpdate already allows going on. BeginUpdate then
 * requests a server export once (HasExported), and Update downloads the prepared file through
 * PrepRead (HasDownloaded) and passes it through a QBAdapter into the company file, optionally
 * recording edited records. Paths that must wait return with IsDone false, while finished or
 * failed paths set IsDone true. Shutdown and Cleanup report the result to the server job control,
 * and isShutdown keeps that to a single report.
 */
using System;
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.Integration;
using TalmeRia.Gui;
using TalmeRia.Logs;
using TalmeRia.Settings;
using TalmeRia.Util;
using TalmeRia.Webservices;
using TalmeRia.AddressLists;

namespace TalmeRia.Jobs
{
    /// <summary>
    /// Job bound to a single ListCredential; every method reads and writes the same ListSettings
    /// object, so flags set in one stage decide what the next call to Run does.
    /// </summary>
    public class UpdateJob : Job
    {
        /// <summary>
        /// UTC time of the last progress heartbeat sent to the server; reset when an import starts
        /// and after each send, and compared with jobcontrolUpdateInterval in
        /// adapter_OnProgressChange.
        /// </summary>
        private DateTime lastJobcontrolUpdate;
        /// <summary>
        /// Set by the first Shutdown, by Cleanup and by the list-not-found path in BeginUpdate;
        /// once true, Shutdown does nothing, so the server job is finished or cancelled at most
        /// once through Shutdown.
        /// </summary>
        private bool isShutdown;
        /// <summary>
        /// Minimum gap between heartbeats, fixed at one minute in the constructor.
        /// </summary>
        private TimeSpan jobcontrolUpdateInterval;
        /// <summary>
        /// Keeps Init from registering the same list with the monitor's JobControl more than once.
        /// </summary>
        private bool isInit;

        /// <summary>
        /// When true, records updated during the import are written to an edit file, and no
        /// ExtractJob is queued after a successful update. The failure paths in Update set it to
        /// false for the rest of this job.
        /// </summary>
        bool sendEdits;
        /// <summary>
        /// Holds a writer only while the using block in Update runs; importer_OnAddressUpdated
        /// writes through it whenever it is non-null.
        /// </summary>
        BatchImporter editsWriter;
        /// <summary>
        /// Count of records written by importer_OnAddressUpdated. It is reset before each
        /// edit-recording import and then copied into the cloned settings' ItemsWritten.
        /// </summary>
        int editsCount;

        /// <summary>
        /// Added a flag to only search once during batch for the latest modified date
        /// </summary>
        private bool foundMaxModified;

        /// <summary>
        /// Shorter constructor that leaves edit recording off.
        /// </summary>
        public UpdateJob(string jobname, ListCredential listCredential)
            : this(jobname, listCredential, false)
        {
        }

        public UpdateJob(string jobname, ListCredential listCredential, bool sendEdits)
            : base(jobname, listCredential)
        {
            // TimeSpan(hours, minutes, seconds), so this is one minute between server progress
            // updates.
            this.jobcontrolUpdateInterval = new TimeSpan(0, 1, 0);
            this.sendEdits = sendEdits;
        }

        public override void Init()
        {
            // Later calls find isInit already true and skip the registration.
            if (!this.isInit)
            {
                this.isInit = true;
                Monitor.GetInstance().JobControl.AddProcessedList(this.listCredential.ListSettings);
            }
        }

        /// <summary>
        /// This thread downloads the data for the specified list then sends the
        /// records to the QuickBooks adapter. 
        /// When we are finished, the queue will be closed and we can shutdown.
        /// </summary>
        public void BeginUpdate()
        {
            //Check to see if we should still be running
            if (JobControl.State != SynchState.Synching)
            {
                // The sync was stopped; Run catches CancelException, sets IsDone and rethrows it
                // to its caller.
                throw new CancelException();
            }

            JobControl.Progress.AnimationState = AnimationState.Waiting;
            ListCredential credential = this.listCredential;
            // Company name and list name joined by an underscore, e.g. company "Acme" and list
            // "Leads" give "Acme_Leads"; used only in messages and logs here.
            string listDescription = listCredential.Settings.CompanyName + "_" + listCredential.ListSettings.Name;
            long? listPk;

            try
            {
                listPk = credential.ListSettings.ListPk;
                // A list flagged for import with no primary key cannot be requested from the
                // server, so the settings are logged as XML and the job is cancelled.
                if (!listPk.HasValue)
                {
                    string msg = "List " + listDescription + " shows a batch pending but does not have a primary key.  Your DAQI settings may be corrupted, a full sync is recommended.";
                    JobControl.Progress.Tell(msg);
                    Logger.Log("Impossible batch pending detected: " + msg);
                    Logger.WriteXml(new XmlToStr(credential.ListSettings.Save));
                    throw new CancelException(msg);
                }
                Logger.Log("Exporting List with pk " + credential.ListSettings.ListPk);

                // The export is requested only when HasExported is false. It becomes true once
                // requested and false again after a successful Update, so repeated Run calls go
                // straight to the import stage in between.
                if (!credential.ListSettings.HasExported)
                {
                    string jobProgressMessage = "";
                    ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);

                    // The server's current job for this list decides whether to skip, fail, or
                    // just report progress before anything is requested.
                    JobcontrolRecord statusJob = Synchronizer.GetStatusJob(listPk.Value);
                    #region Deal with errors and deletes (no sense continuing)
                    if (statusJob != null)
                    {
                        // A status id of 4403 ends the job right away: IsDone is set and neither
                        // an export nor an import runs.
                        if (statusJob.statusid == 4403 && statusJob.statusid.HasValue)
                        {
                            IsDone = true;
                            JobControl.Progress.Tell("Skipping list with error on server: " + statusJob.jobtypeiddesc + " " + statusJob.statusiddesc, false);
                            return;
                        }

                        // Job type 4310 is turned into ListNotFoundException, which the catch
                        // below handles by resetting the list for a full sync.
                        if (statusJob.jobtypeid == 4310 && statusJob.jobtypeid.HasValue)
                        {
                            string msg = "List (" + listDescription + ") with pk " + listPk + " is queued for delete on server.";
                            Logger.Log(msg);
                            throw new ListNotFoundException(msg);
                        }

                        // Builds a human-readable status line from the job's type, status and
                        // start time; it is shown only when no export is requested below.
                        DateTime started = (DateTime)statusJob.start;
                        string startTime = "Started at " + started.ToShortDateString() + " " + started.ToShortTimeString();
                        jobProgressMessage = statusJob.jobtypeiddesc + " " + statusJob.statusiddesc + ": " + startTime;

                        // Only for status id 4401 is the percentage appended, e.g. "... Started at
                        // <time>.  40% complete".
                        if (statusJob.statusid == 4401 && statusJob.statusid.HasValue)
                            jobProgressMessage += ".  " + statusJob.percentcomplete + "% complete";
                    }
                    #endregion
                    #region prereq job
                    // Record passed to isPrereq, carrying the list key as "Postal:<pk>" and run
                    // sequence 900. When the server reports it is not a prerequisite, a new export
                    // is requested.
                    var job = new JobcontrolRecord
                    {
                        reference = "Postal:" + listPk,
                        runsequence = 900
                    };

                    if (!proxy.Jobcontrol.isPrereq(job))
                    {
                        JobControl.Progress.Tell("Requesting export from TalmeRia for list " + listDescription + "...", false);
                        // The returned job's start time is stored as CurrentExportLocal and
                        // HasExported is set, so the second try block below goes on to Update in
                        // this same call.
                        JobcontrolRecord result = proxy.Jobcontrol.runExportJob((long)listPk);
                        credential.ListSettings.CurrentExportLocal = (DateTime)result.start;
                        credential.ListSettings.HasExported = true;
                    }
                    else
                    {
                        // No export is requested and HasExported stays false. The second try block
                        // then does nothing and IsDone is left as it was, so the list has not
                        // finished.
                        JobControl.Progress.Tell("List status for " + listDescription + " is " + jobProgressMessage, false);
                    }
                    #endregion
                }
            }
            catch (System.Net.WebException ex)
            {
                // Connection failures are only logged and shown. Control falls through to the
                // second block, which acts only if an earlier call had already set HasExported.
                Logger.LogException(ex);
                JobControl.Progress.Tell("Problem with connection to TalmeRia", false);
            }
            catch (ListNotFoundException ex)
            {
                // Resets the list so it is treated as needing a full sync: cached info cleared,
                // FullSync on, ForceUpdate off, LastSync reset to a fixed early value. The
                // settings are saved and an ExtractJob is queued. isShutdown is set, so Shutdown
                // will not report this job to the server.
                JobControl.Progress.Tell("Error trying to queue export for " + listDescription + ", list does not exist on server. This list will be flagged for a full sync.", false);
                this.listCredential.ListSettings.ClearCachedInfo();
                this.listCredential.ListSettings.HasImported = true;
                this.listCredential.ListSettings.FullSync = true;
                this.listCredential.ListSettings.ForceUpdate = false;
                this.listCredential.ListSettings.LastSync = new DateTime(1970, 1, 1);
                JobControl.Settings.Save();
                Logger.LogException(ex);

                // Queue a new extract job for this list
                Logger.LogVerbose("Queueing extract job: " + this.listCredential.ListSettings.Name);
                Job extractJob = new ExtractJob(this.listCredential.ListSettings.Name, this.listCredential);
                Monitor.GetInstance().JobControl.AddJob(extractJob);

                this.isShutdown = true;
                IsDone = true;
                return;
            }

            try
            {
                if (credential.ListSettings.HasExported)
                {
                    // Update returns true when the import completes or a handled failure has reset
                    // the flags, and false when the file is not ready yet or the connection
                    // failed. Only on true is the job marked done.
                    if (this.Update(credential.CompanyFile, credential.ListSettings, credential.Settings))
                    {
                        // Clearing these flags means the next sync cycle starts again from the
                        // server check and export request.
                        credential.ListSettings.ForceUpdate = false;
                        credential.ListSettings.FullSync = false;
                        credential.ListSettings.HasExported = false;
                        // Queue up ListExport job
                        if (credential.ListSettings != null)
                        {
                            // An upload is considered only if the import changed something
                            // (IsDirty) or the list was never uploaded (UploadCount 0). E.g.
                            // IsDirty false and UploadCount 0 gives UploadCount 1 and an upload
                            // check; IsDirty false and UploadCount 2 skips it.
                            if (credential.ListSettings.IsDirty || credential.ListSettings.UploadCount == 0)
                            {
                                credential.ListSettings.UploadCount++;
                                credential.ListSettings.Report.UploadCount = credential.ListSettings.UploadCount;
                                // With no key, no conflict report, or an empty report, an
                                // ExtractJob is queued, unless edits are being recorded. A keyed
                                // list with conflicts is instead registered as conflicted and is
                                // not uploaded.
                                if (credential.ListSettings.ListPk == null || credential.ListSettings.ConflictReport == null || 0 == credential.ListSettings.ConflictReport.Count)
                                {
                                    if (!this.sendEdits)
                                    {
                                        Logger.LogVerbose("Queueing extract job: " + listDescription);
                                        Job extractJob = new ExtractJob(credential.ListSettings.Name, credential);
                                        Monitor.GetInstance().JobControl.AddJob(extractJob);
                                    }
                                }
                                else if (credential.ListSettings.ListPk.HasValue)
                                {
                                    JobControl.Progress.Tell(listDescription + " has conflicts and cannot be synchronized until they are resolved", false);
                                    Monitor.GetInstance().JobControl.AddConflictedList(credential.ListSettings);
                                }
                            }
                        }
                        IsDone = true;
                        // Forces a full collection and waits for finalizers once the import's
                        // objects are out of use.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
            catch (IncorrectFileOpenException)
            {
                // The open company file is not the one this list belongs to. The list is marked
                // done and Cleanup cancels its server job, while other lists can still run.
                string skippedMsg = "Company file currently open does not match " + credential.CompanyFile + ". Skipping this list.";
                JobControl.Progress.Tell(skippedMsg, false);
                IsDone = true;
                Cleanup(skippedMsg);
                return;
            }
        }

        /// <summary>
        /// Relative file name shared by Update and Run, so both look for the same download, e.g.
        /// "Acme_Leads.enc.csv".
        /// </summary>
        private string GetListDownloadFilename(AddressListSettings listSettings, CompanySettings settings)
        {
            return settings.CompanyName + "_" + listSettings.Name + ".enc.csv";
        }

        /// <summary>
        /// Waits until the collection manager announces a new downloaded list,
        /// Adds contacts in it to sublists, then signals that we are finished
        /// by calling Done()
        /// </summary>
        private bool Update(string companyFile, AddressListSettings listSettings, CompanySettings settings)
        {
            //Check to see if we should still be running
            if (JobControl.State != SynchState.Synching)
            {
                // Same stop check as BeginUpdate, repeated because Update can be reached after the
                // server calls above.
                throw new CancelException();
            }

            string listDescription = settings.CompanyName + "_" + listSettings.Name;
            string filename = GetListDownloadFilename(listSettings, settings);

            // BeginUpdate has already cancelled lists without a key, so the cast here has a value.
            long listPk = (long)listSettings.ListPk;

            try
            {
                #region check to see if we need to prep the list
                bool moveToReadForDownload = false;

                // A download from an earlier run that is still on disk is imported without asking
                // the server again.
                if (listSettings.HasDownloaded && File.Exists(filename))
                {
                    JobControl.Progress.Tell("Resuming import from last download for " + listDescription);
                    moveToReadForDownload = true; //Short circuit flow to attempt to read file
                }
                else
                {
                    JobcontrolRecord statusJob;
                    string jobProgressMessage = "";
                    // PrepRead writes the download into filename only when the server's job shows
                    // the export is ready. It also returns that job record for the status messages
                    // below.
                    moveToReadForDownload = PrepRead(filename, "", UserSettings.Settings.Username, UserSettings.Settings.Password,
                        settings.CustomerInfo.PrimaryKey, settings.Store.PrimaryKey, settings.ParentCompany.PrimaryKey,
                        listPk, out statusJob);

                    if (!moveToReadForDownload)
                    {
                        // Nothing to import yet. HasDownloaded is cleared so a later call asks the
                        // server again rather than resuming.
                        listSettings.HasDownloaded = false;
                        #region provide status info
                        if (statusJob != null)
                        {
                            if (statusJob.statusid == 4403 && statusJob.statusid.HasValue)
                            {
                                JobControl.Progress.Tell("Skipping list with error on server: " + statusJob.jobtypeiddesc + " " + statusJob.statusiddesc, false);
                                listSettings.IsDirty = false;
                                // IsDirty false and UploadCount 2 make the upload condition in
                                // BeginUpdate false, and returning true lets BeginUpdate clear the
                                // flags and mark the list done.
                                listSettings.UploadCount = 2; //void the need to send any changes
                                return true; //looks like a success
                            }

                            if (statusJob.jobtypeid == 4310 && statusJob.jobtypeid.HasValue)
                            {
                                string msg = "List (" + listDescription + ") with pk " + listPk + " is queued for delete on server.";
                                Logger.Log(msg);
                                throw new ListNotFoundException(msg);
                            }

                            DateTime started = (DateTime)statusJob.start;
                            string startTime = "Started at " + started.ToShortDateString() + " " + started.ToShortTimeString();
                            jobProgressMessage = statusJob.jobtypeiddesc + " " + statusJob.statusiddesc + ": " + startTime;

                            if (statusJob.statusid == 4401 && statusJob.statusid.HasValue)
                                jobProgressMessage += ".  " + statusJob.percentcomplete + "% complete";
                        }
                        if (jobProgressMessage != "")
                        {
                            JobControl.Progress.Tell("List status for " + listDescription + " is " + jobProgressMessage, false);
                        }
                        #endregion
                    }
                    else
                    {
                        // Saved at once so a later run can resume from the file on disk if this
                        // import does not finish.
                        listSettings.HasDownloaded = true;
                        JobControl.Settings.Save();
                    }
                }
                #endregion

                if (moveToReadForDownload)
                {
                    #region update company file
                    JobControl.Progress.Tell("Importing TalmeRia responses to " + listDescription + "...");
                    if (listSettings.ForceUpdate)
                    {
                        JobControl.Progress.Tell("Force TalmeRia responses into QuickBooks for \"" + listDescription + "\" is set to true", false);
                    }
                    // Reset before the import; read afterward for the report, the bad address
                    // message and the accuracy figures.
                    listSettings.BadAddressCount = 0;
                    // Setup sync state change for this list

                    QBListType listType = QBAddressList.GetListType(listSettings.Name);
                    // The target list is built from LastSync and FullSync, so these flags decide
                    // how the company-file side treats existing records.
                    QBAddressList list = new QBAddressList(companyFile, listSettings.LastSync, listSettings.FullSync, listType, IntegrationType.None, listSettings);
                    IImporter importer = list.Importer;
                    // Conflicts raised by the importer are collected into the list's
                    // ConflictReport, which BeginUpdate checks before uploading.
                    importer.OnConflict += new ReportConflictEvent(importer_OnConflict);

                    // Reads the downloaded file; its Count becomes the progress total and the "of
                    // N" figure in the summary.
                    var exporter = new BatchExporter(filename);
                    int listTotal = exporter.Count;
                    JobControl.Progress.TotalAvailable = listTotal;
                    // Resetting the timer here means the first server heartbeat comes at least a
                    // minute after the import starts.
                    lastJobcontrolUpdate = DateTime.UtcNow;
                    // Attached to the importer before the run so its totals (Total, Conflicts,
                    // Updated, Created) cover the whole import.
                    ImportExportStats stats = new ImportExportStats(importer);
                    var adapter = new QBAdapter();
                    adapter.OnProgressChange += new ProgressChangedEvent(adapter_OnProgressChange);

                    // Mark our start time
                    DateTime importStartTime = DateTime.UtcNow;

                    //Generate filename for saving edited records
                    string tempFilename = list.GetEditSequenceFileName();

                    importer.OnAddressUpdated += new ImportExportEvent(importer_OnAddressUpdated);

                    try
                    {
                        // The run sequence is used as ticks to build a timestamp, giving a log
                        // name such as logs/import_yyyy.MM.dd_HH.mm.ss_Acme_Leads.log that is
                        // shared by all lists in one run.
                        DateTime dateTime = new DateTime(Monitor.GetInstance().JobControl.RunSequence);
                        string logFile = "logs/import_" + dateTime.ToString("yyyy.MM.dd_HH.mm.ss") + "_" + listDescription + ".log";

                        using (var logger = new ImportExportLogger(importer, logFile))
                        {
                            //Setup the edit sequence writer here
                            if (sendEdits)
                            {
                                // The edit writer gets a clone with its own counters, so setting
                                // ItemsWritten and LastExport here leaves the live list settings
                                // unchanged.
                                var editSettings = (AddressListSettings)listSettings.Clone();
                                editSettings.HasImported = true;
                                editSettings.ItemsWritten = 0;
                                editSettings.LastExport = new DateTime(0);
                                var editCredential = new ListCredential();
                                editCredential.CompanyFile = companyFile;
                                editCredential.ListSettings = editSettings;
                                editCredential.Settings = editSettings.CompanySettings;
                                editsCount = 0;
                                // Assigning the field inside using lets importer_OnAddressUpdated
                                // write each updated record while RunImportExport runs. The count
                                // is stored and the writer flushed before disposal.
                                using (editsWriter = new BatchImporter(tempFilename, editCredential, null, true, false))
                                {
                                    adapter.RunImportExport(importer, exporter);
                                    editSettings.ItemsWritten = editsCount;
                                    editsWriter.Flush();
                                }
                            }
                            else
                            {
                                adapter.RunImportExport(importer, exporter);
                            }
                        }
                    }
                    finally
                    {
                        // The edit-sequence file is deleted after the run in every case, including
                        // when the import throws.
                        if (File.Exists(tempFilename))
                        {
                            File.Delete(tempFilename);
                        }
                    }

                    TimeSpan importTime = DateTime.UtcNow - importStartTime;

                    // Removing the download after a completed import stops the next Run from
                    // resuming the same file.
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }

                    // Run compares the server's max modified stamp against LastExport, so
                    // advancing it here makes older server data count as already imported.
                    listSettings.LastExport = listSettings.CurrentExport;

                    int processed = stats.Total;
                    if (processed > 0 || listTotal > 0)
                    {
                        int conflicts = stats.Conflicts;
                        JobControl.Progress.Tell("Import processed " + processed + " of " + listTotal + " for " + listDescription, false);
                        JobControl.Progress.Tell(conflicts + " conflicts were detected in " + listDescription, false);

                        // Days are shown only when non-zero, e.g. 1 day 2h 3m 4s gives "1 days
                        // 02:03:04", and 3m 4s gives "00:03:04".
                        string importTimeSpan = importTime.Days > 0 ? importTime.Days + " days " : "";
                        importTimeSpan = string.Format(importTimeSpan + "{0:D2}:{1:D2}:{2:D2}", importTime.Hours, importTime.Minutes, importTime.Seconds);
                        JobControl.Progress.Tell("Total Time: " + importTimeSpan, false);
                        // Report fields are filled only when the report belongs to the current run
                        // sequence, so a report from an earlier run is not mixed with this one.
                        if (Monitor.GetInstance().JobControl.RunSequence == listSettings.Report.RunSequence)
                        {
                            listSettings.Report.UploadCount = listSettings.UploadCount;
                            listSettings.Report.ImportProcessed = processed;
                            listSettings.Report.ReportDate = DateTime.Now;
                            listSettings.Report.Name = listDescription;
                            listSettings.Report.ImportTime = importTime;
                            listSettings.Report.Updated = stats.Updated + stats.Created;
                            listSettings.Report.MaxToValidate = JobControl.Settings.MaxToValidate;
                            listSettings.Report.BadAddresses = listSettings.BadAddressCount;
                        }
                        // Calculate and Report Processing Rate
                        if (importTime.TotalSeconds != 0)
                        {
                            double processingRate = processed / importTime.TotalSeconds;
                            if (UserSettings.Settings.DeveloperMode)
                            {
                                JobControl.Progress.Tell("Processed approximately " + processingRate.ToString("##0.00") + " items/second", false);
                            }
                            if (Monitor.GetInstance().JobControl.RunSequence == listSettings.Report.RunSequence)
                            {
                                listSettings.Report.ImportProcessingRate = processingRate;
                            }
                        }
                        else if (Monitor.GetInstance().JobControl.RunSequence == listSettings.Report.RunSequence)
                        {
                            listSettings.Report.ImportProcessingRate = 0d;
                        }
                    }
                    int updated = stats.Updated + stats.Created;
                    JobControl.Progress.Tell(updated.ToString() + " items updated in " + listDescription);
                    JobControl.Progress.Tell(listSettings.BadAddressCount.ToString() + " bad addresses in " + listDescription);
                    // Percentage of processed records that are not bad addresses, e.g. 200
                    // processed with 10 bad gives 95. QbDataAccuracy below uses Report.TotalItems
                    // as the divisor instead.
                    double accuracy = (double)(processed - listSettings.BadAddressCount) / processed;
                    accuracy *= 100;
                    if (Monitor.GetInstance().JobControl.RunSequence == listSettings.Report.RunSequence)
                    {
                        listSettings.Report.ValidatedAccuracy = accuracy;
                        accuracy = (double)(processed - listSettings.BadAddressCount) / listSettings.Report.TotalItems;
                        accuracy *= 100;
                        listSettings.Report.QbDataAccuracy = accuracy;
                    }
                    // Any created or updated record marks the list dirty, which makes BeginUpdate
                    // consider an upload.
                    listSettings.IsDirty = updated > 0;
                    if (!listSettings.IsDirty)
                    {
                        Logger.LogVerbose("Not re-uploading list, nothing updated in " + listDescription);
                    }
                    listSettings.HasImported = true;

                    return true;
                    #endregion
                }
            }
            catch (EmptyListException ex)
            {
                // An unreadable export resets the export, download and import flags so the next
                // cycle requests a new export. Edit recording is turned off, and returning true
                // lets BeginUpdate end this list.
                string msg = "Failed to read export file with message ''" + ex.Message + "'' on list " + listDescription + " this list will be re-exported";
                JobControl.Progress.Tell(msg);
                listSettings.HasImported = false; //not quite, but shoooudln't hurt
                listSettings.HasExported = false; //to be safe for now
                listSettings.HasDownloaded = false;
                this.sendEdits = false;
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                return true;
            }
            catch (ExportFormatException ex)
            {
                // Same reset as for an empty list, and the exception is also emailed. Cleanup
                // cancels the server job and sets isShutdown, so Shutdown will not also mark it
                // finished.
                JobControl.Progress.Tell("Failed to read export file with message ''" + ex.Message + "'' on list " + listDescription + " this list has been flaged for re-export next sync.  Try changing the export mapping on talmeria.example, or simply delete the list");
                Logger.LogException(ex);
                //send support an email about the exception
                LogManager.EmailException(ex, "Corrupt list(" + this.listCredential.ListSettings.ListPk + ") exported from TalmeRia", JobControl.Settings.Username);
                listSettings.HasImported = false; //not quite, but shoooudln't hurt
                listSettings.HasExported = false; //to be safe for now
                listSettings.HasDownloaded = false;
                this.sendEdits = false;

                string skippedMsg = "List has an unexpected/invalid Export mapping.";
                Cleanup(skippedMsg);

                //This is probably not recoverable
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                return true;
            }
            catch (System.Web.Services.Protocols.SoapHeaderException soapEx)
            {
                // SOAP faults become CancelException, which Run marks as done and rethrows.
                string message = "TalmeRia web services exception: " + soapEx.Message;
                JobControl.Progress.Tell(message);
                throw new CancelException(message, soapEx);
            }
            catch (System.Web.Services.Protocols.SoapException soapEx)
            {
                string message = "TalmeRia web services exception: " + soapEx.Message;
                JobControl.Progress.Tell(message);
                throw new CancelException(message, soapEx);
            }
            catch (System.Net.WebException ex)
            {
                // No flags are reset and false is returned, so BeginUpdate leaves IsDone as it was
                // and the list has not finished.
                JobControl.Progress.Tell("Problem with connection to TalmeRia: " + ex.Message);
                return false;
            }
            catch (ListNotFoundException ex)
            {
                // UploadCount 0 and sendEdits false mean that, after this returns true,
                // BeginUpdate increments the count and queues an ExtractJob, provided no conflicts
                // are recorded.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                Logger.LogException(ex);
                JobControl.Progress.Tell("Error trying to queue export for " + listDescription + ", list does not exist on server. This list will be flagged for a full sync.", false);
                listSettings.ClearCachedInfo();
                listSettings.HasImported = true;
                listSettings.UploadCount = 0;
                this.sendEdits = false;
                JobControl.Settings.Save();
                return true;
            }
            // Reached when the file was not ready, so BeginUpdate does not mark the list done.
            return false;
        }

        private void importer_OnAddressUpdated(object sender, ImportExportRecordEventArgs args)
        {
            // Records each updated address as a one-item batch while the edit writer is open, and
            // counts it for ItemsWritten.
            if (editsWriter != null && args != null && args.CurrentAddress != null)
            {
                editsWriter.Write(new BasicAddress[] { args.CurrentAddress }, 0, 1);
                editsCount++;
            }
        }

        void importer_OnConflict(object sender, Conflict conflict)
        {
            // Conflicts are dropped when the list has no ConflictReport.
            ConflictReport cr = this.listCredential.ListSettings.ConflictReport;
            if (cr != null)
            {
                cr.AddConflict(conflict);
            }
        }

        /// <summary>
        /// this method checks if the server has a new list prepped for us to download. If it does a download is instantiated,
        /// if not we inform the user the file has not been prepped yet and we return false
        /// </summary>
        bool PrepRead(string zipFileName, string containedFileName, string username, string password, long customerKey, long storeKey, long companyKey, long listPk, out JobcontrolRecord statusJob)
        {
            // A TalmeRiaException from the proxy or status lookup also lands in the outer catch,
            // which sets statusJob to null so the out parameter is always assigned.
            try
            {
                TalmeRiaProxy proxy = new TalmeRiaProxy();
                proxy.Host = Constants.Host;

                statusJob = Synchronizer.GetStatusJob(listPk);
                // A download happens only for job type 4301 or 4317 with status id 4402. Otherwise
                // false is returned with statusJob set, so Update can report the server state.
                if (statusJob != null && (statusJob.jobtypeid == 4301 || statusJob.jobtypeid == 4317) && statusJob.statusid == 4402)
                {
                    try
                    {
                        // The created file is wrapped in an encryption stream and the downloaded
                        // data passes through a decompression filter. Returning inside using still
                        // disposes the stream and closes the file.
                        using (Stream outFile = QBAddressList.AddEncryption(File.Create(zipFileName)))
                        {
                            proxy.DownloadFileNow(username, password, customerKey, storeKey, companyKey, listPk, outFile, QBAddressList.CreateDecompressionFilter());
                            return true;
                        }
                    }
                    catch (TalmeRiaException ex)
                    {
                        // Failures whose message starts with "Invalid Response Type:" are not
                        // logged or shown. Every TalmeRiaException from the download still returns
                        // false.
                        if (!ex.Message.StartsWith("Invalid Response Type:"))
                        {
                            Logger.LogException(ex);
                            JobControl.Progress.Tell("Problem communicating with TalmeRia: " + ex.Message, false);
                        }
                        return false;
                    }
                }
            }
            catch (TalmeRiaException ex)
            {
                Logger.LogException(ex);
                statusJob = null;
                JobControl.Progress.Tell("Problem communicating with TalmeRia: " + ex.Message, false);
                return false;
            }
            return false;
        }

        /// <summary>
        /// here we can update the database on a fairly long interval to indicate we are still alive
        /// </summary>
        void adapter_OnProgressChange(object sender, ProgressEventArgs progressInfo)
        {
            // Keep GUI updated
            JobControl.Progress.SetDone(progressInfo.Progress);

            // Update TalmeRia jobcontrol
            if (this.listCredential.ListSettings.ListPk != null)
            {
                // Throttles server updates: with the last send at 10:00:00, progress at 10:00:45
                // only updates the display, and progress at 10:01:05 is sent and resets the timer.
                TimeSpan updateInterval = DateTime.UtcNow - this.lastJobcontrolUpdate;
                if (updateInterval >= this.jobcontrolUpdateInterval)
                {
                    long listId = (long)this.listCredential.ListSettings.ListPk;
                    string listname = this.listCredential.ListSettings.Name;
                    long customerPk = this.listCredential.Settings.CustomerInfo.PrimaryKey;
                    long storePk = this.listCredential.Settings.Store.PrimaryKey;
                    Synchronizer.UpdateJobProgress(progressInfo.PercentComplete, progressInfo.Progress,
                        listId, listname, customerPk, storePk, true);
                    this.lastJobcontrolUpdate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Called in a seperate thread to download and import the assigned list
        /// </summary>
        public override void Run()
        {
            try
            {
                //Check to see if we should still be running
                if (JobControl.State != SynchState.Synching)
                {
                    // A stopped sync ends this list quietly, without the cancel path used by
                    // BeginUpdate.
                    IsDone = true;
                    return;
                }

                string listDescription = listCredential.Settings.CompanyName + "_" + listCredential.ListSettings.Name;
                // An existing download or a ForceUpdate setting counts as having found changes, so
                // the server max-modified check is skipped and BeginUpdate runs.
                if (!this.foundMaxModified)
                {
                    // If there is a TalmeRia file ready, assume that was the max modified stamp
                    string file = this.GetListDownloadFilename(listCredential.ListSettings, listCredential.Settings);
                    if (this.listCredential.ListSettings.HasDownloaded && File.Exists(file))
                    {
                        this.foundMaxModified = true;
                    }
                    else if (this.listCredential.ListSettings.ForceUpdate)
                    {
                        this.foundMaxModified = true;
                    }
                }
                if (!this.foundMaxModified)
                {
                    ServicesProxy proxy = null;
                    DateTime? maxModified = null;
                    try
                    {
                        JobControl.Progress.Tell("Checking for TalmeRia changes in " + listDescription);
                        proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
                        // Latest modification stamp of the list on the server; null is handled by
                        // the existence lookup below.
                        maxModified = proxy.ListDetail.getMaxModified(this.listCredential.ListSettings.ListPk);
                        if (this.listCredential.ListSettings.ListPk != null)
                        {
                            JobcontrolRecord statusJob = Synchronizer.GetStatusJob((long)this.listCredential.ListSettings.ListPk);

                            // A server job whose status id is neither 4402 nor 4403 makes the list
                            // wait: Run returns with IsDone false.
                            if (statusJob != null && (statusJob.statusid != 4402 && statusJob.statusid != 4403))
                            {
                                IsDone = false;
                                return;
                            }
                        }
                        if (maxModified.HasValue)
                        {
                            string debug =
                                "MaxModified UTC: " + maxModified.Value.ToString() + Environment.NewLine +
                                "MaxModified Local: " + maxModified.Value.ToLocalTime().ToString() + Environment.NewLine;
                            Logger.LogFine(debug);
                        }
                        else
                        {
                            // With no stamp, the list is looked up by key. If it exists,
                            // BeginUpdate proceeds anyway; if not, the list keeps waiting.
                            ListRecord testList = new ListRecord();
                            testList.listpk = this.listCredential.ListSettings.ListPk;
                            testList = proxy.List.findEntity(testList, "findByPrimaryKey");
                            if (testList != null)
                            {
                                if (testList.listpk.HasValue)
                                {
                                    this.foundMaxModified = true;
                                }
                            }
                        }
                    }
                    catch (ObjectNotFoundException ex)
                    {
                        // The list is gone from the server: it is flagged for a full sync and,
                        // when QBAddressList.GetJob returns one, a job for it is queued before
                        // this list is marked done.
                        Logger.LogException(ex);
                        JobControl.Progress.Tell(listDescription + " does not exist on TalmeRia and a full sync is required.");
                        this.listCredential.ListSettings.HasImported = true;
                        this.listCredential.ListSettings.ClearCachedInfo();
                        this.listCredential.ListSettings.FullSync = true;

                        Job extractJob = QBAddressList.GetJob(this.listCredential.ListSettings, this.listCredential.Settings);
                        if (extractJob != null)
                        {
                            Monitor.GetInstance().JobControl.AddJob(extractJob);
                        }
                        IsDone = true;
                        return;
                    }

                    catch (ListNotFoundException ex)
                    {
                        Logger.LogException(ex);
                        JobControl.Progress.Tell(listDescription + " does not exist on TalmeRia and a full sync is required.");
                        this.listCredential.ListSettings.HasImported = true;
                        this.listCredential.ListSettings.ClearCachedInfo();
                        this.listCredential.ListSettings.FullSync = true;

                        Job extractJob = QBAddressList.GetJob(this.listCredential.ListSettings, this.listCredential.Settings);
                        if (extractJob != null)
                        {
                            Monitor.GetInstance().JobControl.AddJob(extractJob);
                        }
                        IsDone = true;
                        return;
                    }
                    catch (SoapException ex)
                    {
                        // Connection and SOAP failures leave IsDone false so the list is not
                        // treated as finished.
                        Logger.LogException(ex);
                        JobControl.Progress.Tell("Problem connecting to TalmeRia");
                        IsDone = false;
                        return;
                    }
                    catch (System.Net.WebException ex)
                    {
                        Logger.LogException(ex);
                        JobControl.Progress.Tell("Problem connecting to TalmeRia");
                        IsDone = false;
                        return;
                    }

                    // Neither a stamp nor a confirmed list, so the list keeps waiting for changes.
                    if (!maxModified.HasValue && !this.foundMaxModified)
                    {
                        JobControl.Progress.Tell(listDescription + " is waiting to detect changes on TalmeRia", false);
                        IsDone = false;
                        return;
                    }
                    else if (maxModified.HasValue && !this.foundMaxModified)
                    {
                        DateTime maxDateTime = (DateTime)maxModified;
                        ListCredential credential = this.listCredential;
                        this.foundMaxModified = true;
                        // Server data older than the last imported export means there is nothing
                        // to import. The flags are cleared and the same upload decision as in
                        // BeginUpdate is applied before finishing.
                        if (maxDateTime < credential.ListSettings.LastExport)
                        {
                            string upToDateMsg = "No changes detected on TalmeRia";
                            JobControl.Progress.Tell(upToDateMsg, false);

                            if (credential.ListSettings != null)
                            {
                                credential.ListSettings.ForceUpdate = false;
                                credential.ListSettings.FullSync = false;
                                credential.ListSettings.HasExported = false;
                            }
                            // Queue up ListExport job
                            if (credential.ListSettings != null)
                            {
                                if (credential.ListSettings.IsDirty || credential.ListSettings.UploadCount == 0)
                                {
                                    credential.ListSettings.UploadCount++;
                                    credential.ListSettings.Report.UploadCount = credential.ListSettings.UploadCount;
                                    if (credential.ListSettings.ListPk == null || credential.ListSettings.ConflictReport == null || 0 == credential.ListSettings.ConflictReport.Count)
                                    {
                                        if (!this.sendEdits)
                                        {
                                            Logger.Log("Queueing extract job: " + listDescription);
                                            Job extractJob = new ExtractJob(credential.ListSettings.Name, credential);
                                            Monitor.GetInstance().JobControl.AddJob(extractJob);
                                        }
                                    }
                                    else if (credential.ListSettings.ListPk.HasValue)
                                    {
                                        JobControl.Progress.Tell(listDescription + " has conflicts and cannot be synchronized until they are resolved", false);
                                        Monitor.GetInstance().JobControl.AddConflictedList(credential.ListSettings);
                                    }
                                }
                            }
                            IsDone = true;
                            return;
                        }
                    }
                }
                // Reached when changes were found, a download is pending, ForceUpdate is set, or
                // the list was confirmed to exist.
                BeginUpdate(); //if not, we try to download it
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // An interrupted thread leaves the list unfinished.
                IsDone = false;
            }
            catch (CancelException)
            {
                // Marked done and rethrown so the caller sees the cancellation.
                IsDone = true;
                throw;
            }
            catch (QBConnectionException qbe)
            {
                // Skip this list
                Logger.LogException(qbe);
                // Only this list is skipped; the exception is not rethrown.
                string listDescription = listCredential.Settings.CompanyName + "_" + listCredential.ListSettings.Name;
                string skippedMsg = listDescription + " could not connect to QuickBooks and will be skipped for this sync.  " + qbe.Message;
                JobControl.Progress.Tell(skippedMsg, false);
                IsDone = true;
            }
            catch (Exception ex)
            {
                // Any other failure cancels the server job through Cleanup and is rethrown after
                // marking the list done.
                Logger.LogException(ex);
                Cleanup("DAQI Error: " + ex.Message);
                IsDone = true;
                throw;
            }
            finally
            {
                // Resets the progress animation on every exit path, including rethrown exceptions.
                JobControl.Progress.AnimationState = AnimationState.Waiting;
            }
        }

        public override void Shutdown()
        {
            if (!this.isShutdown)
            {
                this.isShutdown = true;
                // Saved before reporting, whatever the job's outcome.
                UserSettings.Settings.Save();
                if (!IsDone)
                {
                    // A job that never finished is cancelled on the server with the message
                    // "Stalled".
                    Cleanup("Stalled");
                }
                else
                {
                    if (listCredential.ListSettings.ListPk != null)
                    {
                        long listId = (long)listCredential.ListSettings.ListPk;
                        string listName = listCredential.ListSettings.Name;
                        long customerPk = listCredential.Settings.CustomerInfo.PrimaryKey;
                        long storePk = listCredential.Settings.Store.PrimaryKey;
                        // Finished jobs with a key are reported as finished. Lists without a key
                        // send nothing.
                        Synchronizer.FinishDaqiJob(listId, listName, customerPk, storePk, "Finished", true);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the list's server job and sets isShutdown so a later Shutdown does not report it
        /// again. A web failure during the cancel is only logged.
        /// </summary>
        private void Cleanup(string message)
        {
            this.isShutdown = true;
            if (listCredential.ListSettings.ListPk != null)
            {
                long listId = (long)listCredential.ListSettings.ListPk;
                string listName = listCredential.ListSettings.Name;
                long customerPk = listCredential.Settings.CustomerInfo.PrimaryKey;
                long storePk = listCredential.Settings.Store.PrimaryKey;
                try
                {
                    Synchronizer.CancelDaqiJob(listId, listName, customerPk, storePk, message, true);
                }
                catch (System.Net.WebException ex)
                {
                    Logger.Log("Cancel status may not have been applied to job on TalmeRia due to a web exception: " + ex.Message);
                }
            }
        }
    }
}
