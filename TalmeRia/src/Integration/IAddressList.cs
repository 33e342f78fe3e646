namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents the interface used for interacting with a joined integration, import and export.
    /// </summary>
    public interface IAddressList
    {
        /// <summary>
        /// The exporter supplies the addresses that the paired importer writes.
        /// </summary>
        IExporter Exporter { get; set; }
        IImporter Importer { get; set; }

    }
}
