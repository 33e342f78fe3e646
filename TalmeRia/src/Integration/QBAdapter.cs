/*
 * Copies addresses from an exporter into an importer in batches, with the batch size taken from
 * the MaxToValidate user setting, and reports progress as the importer raises events for each
 * record. RunImportExport subscribes one handler to all five importer outcome events, so errors,
 * skips, creates, deletes and updates all add to processed. That count is divided by the
 * exporter's Count, which is captured before reading starts. Cancel only sets a flag; the loop
 * checks it before each write, then cancels both sides and throws CancelException.
 */
using TalmeRia.Core;
using TalmeRia.Util;
using System.Threading;
using System.Security.Cryptography;
using TalmeRia.Exceptions;
using Interop.QBFC6;
using TalmeRia.Settings;

namespace TalmeRia.Integration
{
    public class QBAdapter : IAdapter
    {
        /// <summary>
        /// processed is never reset, so a second run on the same instance keeps counting on from
        /// the first.
        /// </summary>
        private int processed = 0;
        private int totalAvailable = 0;
        private bool cancelRequested = false;

        public QBAdapter()
        {
        }

        public event ProgressChangedEvent OnProgressChange;

        #region IAdapter Members

        public void RunImportExport(IImporter importer, IExporter exporter)
        {
            using (importer)
            using (exporter)
            {
                importer.OnAddressError += new ImportExportEvent(Importer_AddressProcessed);
                importer.OnAddressSkipped += new ImportExportEvent(Importer_AddressProcessed);
                importer.OnAddressCreated += new ImportExportEvent(Importer_AddressProcessed);
                importer.OnAddressDeleted += new ImportExportEvent(Importer_AddressProcessed);
                importer.OnAddressUpdated += new ImportExportEvent(Importer_AddressProcessed);

                int cnt = 0;
                int j = 0;
                totalAvailable = exporter.Count;
                int count = UserSettings.Settings.MaxToValidate;
                BasicAddress[] buffer = new BasicAddress[count];
                // Read returns how many entries it filled and zero ends the loop; only the first
                // cnt entries of the reused buffer are written.
                while (0 < (cnt = exporter.Read(buffer, 0, count)))
                {
                    // Any job state other than Synching cancels; this is checked only between batches,
                    // so a batch already written finishes.
                    if (JobControl.State != SynchState.Synching)
                    {
                        this.Cancel();
                    }
                    if (cancelRequested)
                    {
                        importer.Cancel();
                        exporter.Cancel();
                        throw new CancelException();
                    }
                    importer.Write(buffer, 0, cnt);
                    j += cnt;
                    // Sleep(0) gives up the rest of the time slice to other ready threads between
                    // batches.
                    Thread.Sleep(0);
                }

                // Flush runs only when reading ends normally, because a cancel throws before
                // reaching it.
                importer.Flush();
            }
        }

        private void Importer_AddressProcessed(object sender,
            ImportExportRecordEventArgs args)
        {
            processed++;

            if (OnProgressChange != null)
            {
                // For example, 30 of 120 processed gives 25.0, reported as 25; the cast to int
                // truncates.
                float percentage = (float)processed / totalAvailable * 100.0f;

                ProgressEventArgs e = new ProgressEventArgs((int)percentage,
                    processed, totalAvailable, null);

                OnProgressChange(this, e);
            }
        }

        public void Cancel()
        {
            cancelRequested = true;
        }

        public int TotalAvailable
        {
            get
            {
                return totalAvailable;
            }
        }

        #endregion
    }
}
