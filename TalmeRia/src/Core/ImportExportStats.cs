/*
 * Tallies the outcomes of one import or export run by subscribing to its events and counting each
 * kind of record result. A constructor takes either an importer or an exporter and hooks only the
 * events that side raises, so the other counters stay zero. Every handler bumps its own counter
 * and the shared total. The properties can be read at any time, and nothing resets the counts.
 */
using System;
using TalmeRia.Integration;
using EventArgs=System.EventArgs;

namespace TalmeRia.Core
{
    internal class ImportExportStats
    {
        private int created;
        private int deleted;
        private int errors;
        private int skipped;
        private int updated;
        private int conflicts;
        private int processed;
        /// <summary>
        /// Sum of all counters above, conflicts included; e.g. 2 creates, 1 error and 1 conflict
        /// give 4.
        /// </summary>
        private int total;

        /// <summary>
        /// Hooks the create, delete, error, skip, update and conflict events; Processed stays 0 for
        /// an importer.
        /// </summary>
        public ImportExportStats(IImporter importer)
        {
            importer.OnAddressCreated += OnAddressCreated;
            importer.OnAddressDeleted += OnAddressDeleted;
            importer.OnAddressError += OnAddressError;
            importer.OnAddressSkipped += OnAddressSkipped;
            importer.OnAddressUpdated += OnAddressUpdated;
            importer.OnConflict += OnConflict;
        }

        /// <summary>
        /// Hooks only the error, skip, processed and conflict events, so Created, Deleted and
        /// Updated stay 0 for an exporter.
        /// </summary>
        public ImportExportStats(IExporter exporter)
        {
            exporter.OnAddressError += OnAddressError;
            exporter.OnAddressSkipped += OnAddressSkipped;
            exporter.OnAddressProcessed += OnAddressProcessed;
            exporter.OnConflict += OnConflict;
        }

        /// <summary>
        /// A conflict counts toward Total like any record outcome.
        /// </summary>
        private void OnConflict(object sender, Conflict conflict)
        {
            conflicts++;
            total++;
        }

        private void OnAddressProcessed(object sender, ImportExportRecordEventArgs args)
        {
            processed++;
            total++;
        }

        private void OnAddressUpdated(object sender, ImportExportRecordEventArgs args)
        {
            updated++;
            total++;
        }

        private void OnAddressSkipped(object sender, ImportExportRecordEventArgs args)
        {
            skipped++;
            total++;
        }

        private void OnAddressError(object sender, ImportExportRecordEventArgs args)
        {
            errors++;
            total++;
        }

        private void OnAddressDeleted(object sender, ImportExportRecordEventArgs args)
        {
            deleted++;
            total++;
        }

        private void OnAddressCreated(object sender, ImportExportRecordEventArgs args)
        {
            created++;
            total++;
        }

        public int Created
        {
            get { return created; }
        }

        public int Deleted
        {
            get { return deleted; }
        }

        public int Errors
        {
            get { return errors; }
        }

        public int Skipped
        {
            get { return skipped; }
        }

        public int Updated
        {
            get { return updated; }
        }

        public int Conflicts
        {
            get { return conflicts; }
        }

        public int Processed
        {
            get { return processed; }
        }

        public int Total
        {
            get { return total; }
        }
    }
}
