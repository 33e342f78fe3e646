namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents the progress of the current import/export operation.
    /// </summary>
    public delegate void ProgressChangedEvent(object sender, ProgressEventArgs progressInfo);

    /// <summary>
    /// Represents the type of Processes executed in application
    /// </summary>
    public enum IntegrationType
    {
        /// <summary>
        /// Represents the Batch Import/Export Integration process
        /// </summary>
        Batch,
        /// <summary>
        /// Represents the Simulation process
        /// </summary>
        Simulation,
        /// <summary>
        /// Represents the Web Services Integration process
        /// </summary>
        Webservice,
        /// <summary>
        /// The kinds of QuickBooks integration QBAddressList tells apart: none given, direct, data
        /// tap, and local execution.
        /// </summary>
        None, Direct, DataTap, Local
    }
    /// <summary>
    /// Adapter interface represents the methods to interact between 
    /// an Importer and an Exporter class.  Adapters are used to transfer
    /// addresses from different sources into DuoPartyWeb.  Adapters
    /// facilitate the move of addresses from a Exporter class to an 
    /// IImporter.
    /// </summary>
    public interface IAdapter
    {
        /// <summary>
        /// Informs the client of the progress of the import/export operation.  
        /// The ProgressEventArgs provide status regarding the operation.
        /// </summary>
        event ProgressChangedEvent OnProgressChange;

        /// <summary>
        /// Starts the import/export process from IExporter to IImporter
        /// </summary>
        /// <param name="importer">The IImporter that reads the addresses to
        /// the target destination.</param>
        /// <param name="exporter">The exporter that provides the addresses</param>
        void RunImportExport(IImporter importer, IExporter exporter);

        /// <summary>
        /// Cancel will attempt to cancel an operation in progress.
        /// </summary>
        void Cancel();

    }
}
