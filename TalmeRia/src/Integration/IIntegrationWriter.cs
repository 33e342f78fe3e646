using TalmeRia.Core;

namespace TalmeRia.Integration
{
    public interface IIntegrationWriter
    {
        /// <summary>
        /// Closes the underlying stream
        /// </summary>
        void Close();

        /// <summary>
        /// Removes all external resources associated with 
        /// integration.
        /// </summary>
        void RemoveFiles();

        int Length();

        void Put(BasicAddress address);

        /// <summary>
        /// The return type is a nullable long, so an implementation can return null to report no
        /// value.
        /// </summary>
        long? Flush();

        string Username { get; set; }

        string Password { get; set; }
    }
}
