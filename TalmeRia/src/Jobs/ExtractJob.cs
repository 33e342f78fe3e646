using System;
using TalmeRia.AddressLists;
using TalmeRia.Core;
using TalmeRia.Exceptions;
using TalmeRia.Integration;
using TalmeRia.Logs;
using TalmeRia.Settings;

namespace TalmeRia.Jobs
{
    /// <summary>
    /// Exports one QuickBooks address list into an encrypted CSV file and uploads it to TalmeRia:
    /// a new list the first time, merged into the list afterwards. The list's UpdateJob then
    /// brings the corrections back.
    /// </summary>
    public class ExtractJob : Job
    {
        private bool isInit;
        private bool isShutdown;

        public ExtractJob(string jobname, ListCredential cred) : base(jobname, cred) { }

        public override void Init()
        {
            // Init may be called more than once. The list is added to the processed lists only on
            // the first call.
            if (!this.isInit)
            {
                this.isInit = true;
                Monitor.GetInstance().JobControl.AddProcessedList(this.listCredential.ListSettings);
            }
        }

        /// <summary>
        /// Reads the list from QuickBooks (all of it on a full sync, else what changed since
        /// LastSync) into the export file, which BatchImporter.Flush uploads.
        /// </summary>
        public override void Run()
        {
            ListCredential jud = this.listCredential;
            AddressListSettings listSettings = jud.ListSettings;
            string listDescription = jud.Settings.CompanyName + "_" + listSettings.Name;
            try
            {
                //Check to see if we should still be running
                if (JobControl.State != SynchState.Synching)
                {
                    IsDone = true;
                    return;
                }

                JobControl.Progress.AnimationState = AnimationState.Exporting;
                JobControl.Progress.Tell("Exporting " + listDescription + " from QuickBooks...");
                // Taken before reading, so records changed during the export are read again next
                // time.
                DateTime exportStart = DateTime.Now;
                QBAddressList list = new QBAddressList(jud.CompanyFile, listSettings.LastSync, listSettings.FullSync, QBAddressList.GetListType(listSettings.Name), UserSettings.Settings.IntegrationType, listSettings);
                using (list)
                {
                    int totalInQB = list.TotalInQB();
                    IExporter exporter = list.Exporter;
                    IImporter importer = new BatchImporter(QBAddressList.GetExportFileName(listSettings, jud.CompanyFile), jud, null, true);
                    ImportExportStats exportStats = new ImportExportStats(exporter);
                    ImportExportStats importStats = new ImportExportStats(importer);
                    QBAdapter adapter = new QBAdapter();
                    adapter.OnProgressChange += new ProgressChangedEvent(adapter_OnProgressChange);
                    JobControl.Progress.TotalAvailable = exporter.Count;

                    adapter.RunImportExport(importer, exporter);

                    TimeSpan exportTime = DateTime.Now - exportStart;
                    long runSequence = Monitor.GetInstance().JobControl.RunSequence;
                    listSettings.Report.RunSequence = runSequence;
                    listSettings.Report.Name = listDescription;
                    listSettings.Report.TotalItems = totalInQB;
                    listSettings.Report.ExportProcessed = exportStats.Processed;
                    listSettings.Report.Skipped = importStats.Skipped;
                    listSettings.Report.Sent = listSettings.ItemsWritten;
                    listSettings.Report.ExportTime = exportTime;
                    listSettings.Report.ExportProcessingRate = exportTime.TotalSeconds == 0 ? 0d : exportStats.Processed / exportTime.TotalSeconds;
                    JobControl.Progress.Tell("Export processed " + exportStats.Processed + " of " + totalInQB + " for " + listDescription, false);
                }

                // After an upload the list is no longer due for a full sync, so the next sync
                // imports the corrections. With nothing uploaded, the next export starts from the
                // same LastSync again.
                if (listSettings.ItemsWritten > 0 && listSettings.HasUploaded)
                {
                    listSettings.LastSync = exportStart;
                    listSettings.FullSync = false;
                    // The list's UpdateJob follows in the same run, so the corrections come back
                    // once the service has them and the run's report gets the import figures.
                    Job updateJob = QBAddressList.GetUpdateJob(listSettings, jud.Settings);
                    if (updateJob != null)
                        Monitor.GetInstance().JobControl.AddJob(updateJob);
                }
                IsDone = true;
            }
            catch (CancelException)
            {
                // The job is marked done before the cancel propagates to the caller.
                IsDone = true;
                throw;
            }
            catch (QBConnectionException qbe)
            {
                // Skip this list
                Logger.LogException(qbe);
                JobControl.Progress.Tell(listDescription + " could not connect to QuickBooks and will be skipped for this sync.  " + qbe.Message, false);
                IsDone = true;
            }
            finally
            {
                JobControl.Progress.AnimationState = AnimationState.Waiting;
            }
        }

        /// <summary>
        /// Keeps the progress window's count up to date.
        /// </summary>
        void adapter_OnProgressChange(object sender, ProgressEventArgs progressInfo)
        {
            JobControl.Progress.SetDone(progressInfo.Progress);
        }

        /// <summary>
        /// Runs its body only once: the list's new state (pk, flags, LastSync) is saved.
        /// </summary>
        public override void Shutdown()
        {
            if (!this.isShutdown)
            {
                this.isShutdown = true;
                UserSettings.Settings.Save();
            }
        }
    }
}
