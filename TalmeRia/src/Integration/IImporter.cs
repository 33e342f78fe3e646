using System;
 
using TalmeRia.Core;
 
namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents the interface for a class that will write addresses
    /// such as batch import or directly to DuoPartyWeb via web service calls.
    /// </summary>
    public interface IImporter : IDisposable
    {
        /// <summary>
        /// Occurs while the importer is reporting there is a conflict.
        /// </summary>
        event ReportConflictEvent OnConflict;

        /// <summary>
        /// Reports an exception with no record attached; failures for one address go through
        /// OnAddressError instead.
        /// </summary>
        event ErrorEvent OnError;

        /// <summary>
        /// Occurs while the importer has created a record
        /// </summary>
        event ImportExportEvent OnAddressCreated;

        /// <summary>
        /// Occurs while the importer has deleted a record
        /// </summary>
        event ImportExportEvent OnAddressDeleted;

        /// <summary>
        /// Occurs while the importer has updated a record
        /// </summary>
        event ImportExportEvent OnAddressUpdated;

        /// <summary>
        /// Occurs while the importer has skipped a record
        /// </summary>
        event ImportExportEvent OnAddressSkipped;  

        /// <summary>
        /// Occurs while the importer has encountered an error
        /// </summary>
        event ImportExportEvent OnAddressError;


        /// <summary>
        /// Writes an address using the importer
        /// </summary>
        /// <param name="addresses">An array of addresses</param>
        /// <param name="offset">Offset into the array</param>
        /// <param name="length">Number of addresses to write </param>
        void Write(BasicAddress[] addresses, int offset, int length);

        /// <summary>
        /// Write and Flush are separate calls, so an implementation can buffer the written
        /// addresses until this call.
        /// </summary>
        void Flush();

        /// <summary>
        /// Cancel is declared apart from Dispose, so a cancelled importer is not necessarily
        /// disposed; IsDisposed tells them apart.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Indicates when Dispose()
        /// </summary>
        bool IsDisposed { get; }


    }
}
