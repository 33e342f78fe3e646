using System;
using TalmeRia.Core;

namespace TalmeRia.Integration
{
    /// <summary>
    /// The IExporter represents a inteface to facilitate data moving from
    /// an external address book source a record at a time. These addresses
    /// are limited to only the fields that are rquired to satisfy a DuoParty
    /// address.  Most applications, however, store more data than just the
    /// DuoParty fields.  This is left to the IImporter to determine 
    /// responsibility.  
    /// </summary>
    /// 
    /// <remarks>Exporters are intended to be read sequentially. It 
    /// is not the responsibility of the Exporter to locate addresses
    /// randomly.</remarks>
    /// 
    public interface IExporter : IDisposable
    {
        /// <summary>
        /// Occurs while the importer is reporting there is a conflict.
        /// </summary>
        event ReportConflictEvent OnConflict;

        /// <summary>
        /// Raised with the exception wrapped in ErrorEventArgs; in AbstractExporter it fires only
        /// when a handler is attached. It carries no record, only the exception. Failures for a
        /// single address are reported through OnAddressError, together with the address and a
        /// message.
        /// </summary>
        event ErrorEvent OnError;

        /// <summary>
        /// Occurs while the exporter is skipping a record
        /// </summary>
        event ImportExportEvent OnAddressSkipped;

        /// <summary>
        /// Occurs while the exporter is processing a record
        /// </summary>
        event ImportExportEvent OnAddressProcessed;

        /// <summary>
        /// Occurs while the exporter has encountered an error
        /// </summary>
        event ImportExportEvent OnAddressError;

        /// <summary>
        /// Represents the mehtod by which client applications request 
        /// addresses.
        /// </summary>
        int Read(BasicAddress[] addresses, int offset, int length);

        /// <summary>
        /// Property represents the number of remaining addresses to export.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Cancel the current operation in progress.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Indicates whether the exporter has been closed.
        /// </summary>
        bool IsDisposed { get; }
    }
}
