/*
 * Gives exporters a shared base: subclasses supply reading, counting, cancelling and disposal, and
 * this class holds the handlers for the conflict, error and per-address events that IExporter
 * requires. Subclasses raise those events through the protected Report methods. Each Report method
 * calls the subscribed handlers on the calling thread and does nothing when none are subscribed.
 * Adding and removing handlers lock on the exporter instance.
 */
using System;
using System.Runtime.CompilerServices;
using TalmeRia.Core;

namespace TalmeRia.Integration
{
    /// <summary>
    /// AbstractExporter represents the base functionality for IExporter classes.
    /// </summary>
    public abstract class AbstractExporter : IExporter
    {
        #region IExporter Members

        /// <summary>
        /// Reads data into an array of addresses and marks thm as read.
        /// </summary>
        public abstract int Read(BasicAddress[] addresses, int offset, int length);
        public abstract int Count { get; }
        public abstract void Cancel();
        /// <summary>
        /// The base keeps no disposal state, so each subclass decides what IsDisposed reports.
        /// </summary>
        public abstract bool IsDisposed { get; }

        #endregion

        #region ReportConflict Event Members

        /// <summary>
        /// Null until the first handler is added, and null again once every handler has been
        /// removed.
        /// </summary>
        private ReportConflictEvent onConflict;

        public event ReportConflictEvent OnConflict
        {
            // Synchronized locks on this instance, so concurrent adds or removes cannot overwrite
            // each other's combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onConflict += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onConflict -= value; }
        }
        /// <summary>
        /// The exporter itself is passed as sender, and the Conflict object goes to the handlers as
        /// given.
        /// </summary>
        protected void ReportConflict(Conflict conflict)
        {
            if (onConflict != null)
                this.onConflict(this, conflict);
        }

        #endregion

        #region Error Event Members

        private ErrorEvent onError;
        public event ErrorEvent OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onError -= value; }
        }
        /// <summary>
        /// The exception is reported to handlers, not thrown, so the calling subclass decides
        /// whether to carry on.
        /// </summary>
        protected void ReportError(Exception exception)
        {
            if (onError != null)
            {
                onError(this, new ErrorEventArgs(exception));
            }
        }
        #endregion

        #region ImportExportEvent event

        /// <summary>
        /// Separate handler lists let listeners follow only processed, skipped or failed addresses.
        /// </summary>
        private ImportExportEvent onAddressSkipped;
        private ImportExportEvent onAddressProcessed;
        private ImportExportEvent onAddressError;

        public event ImportExportEvent OnAddressSkipped
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onAddressSkipped += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onAddressSkipped -= value; }
        }

        public event ImportExportEvent OnAddressProcessed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onAddressProcessed += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onAddressProcessed -= value; }
        }

        public event ImportExportEvent OnAddressError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onAddressError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onAddressError -= value; }
        }

        /// <summary>
        /// Each call builds a new ImportExportRecordEventArgs from the source address, the output
        /// address and the message, and leaves CurrentAddress unset.
        /// </summary>
        protected void ReportAddressProcessed(BasicAddress address, BasicOutputAddress newAddress, string message)
        {
            if (this.onAddressProcessed != null)
            {
                this.onAddressProcessed(this, new ImportExportRecordEventArgs(address, newAddress, message));
            }
        }

        protected void ReportAddressSkipped(BasicAddress address, BasicOutputAddress newAddress, string message)
        {
            if (this.onAddressSkipped != null)
            {
                this.onAddressSkipped(this, new ImportExportRecordEventArgs(address, newAddress, message));
            }
        }
        protected void ReportAddressError(BasicAddress address, BasicOutputAddress newAddress, string message)
        {
            if (this.onAddressError != null)
            {
                this.onAddressError(this, new ImportExportRecordEventArgs(address, newAddress, message));
            }
        }


        #endregion

        #region IDispose Members

        /// <summary>
        /// Each subclass releases its own source here; the handler lists are not cleared.
        /// </summary>
        public abstract void Dispose();

        #endregion
    }
}
