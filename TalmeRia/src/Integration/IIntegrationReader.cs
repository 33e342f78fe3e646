 
using TalmeRia.Core;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents the IIntegrationReader interface.  This interface is created 
    /// specifically with the purpose of reading a specific file format.
    /// </summary>
    public interface IIntegrationReader
    {
        void Close();

        void RemoveFiles();

        /// <summary>
        /// Length is a method here, unlike the Count property on IExporter. GetNext returns one
        /// record per call.
        /// </summary>
        int Length();

        /// <summary>
        /// Gets the next address record.
        /// </summary>
        BasicOutputAddress GetNext();


    }
}
