using TalmeRia.Core;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents the delegate to inform clients regarding a particular record
    /// being imported.  Generally this is used by the IImporter interface.
    /// </summary>
    public class ImportExportRecordEventArgs 
    {
        /*
          The address that is in the batch file to be imported.
        */
        private BasicAddress batchAddress;
        /*
         The address as imported into DuoPartyWeb. If this has no value, then
         use the origAddress.
        */
        private BasicOutputAddress outputAddress;

        private string outputMessage;

        /// <summary>
        /// Leaves both addresses null and sets the message to empty rather than null, so handlers
        /// can read OutputMessage on such args without a null check.
        /// </summary>
        public ImportExportRecordEventArgs()
            : this(null, null, string.Empty)
        { }
            
        /// <summary>
        /// Stores the values as given, with no null checks.
        /// </summary>
        public ImportExportRecordEventArgs(BasicAddress batchAddress, BasicOutputAddress outputAddress, string outputMessage)
        {
            this.batchAddress = batchAddress;
            this.outputAddress = outputAddress;
            this.outputMessage = outputMessage;
        }
        

        /// <summary>
        /// The imported record
        /// </summary>
        public BasicAddress BatchAddress
        {
            get { return batchAddress; }
            set { batchAddress = value; }
        }
        /// <summary>
        /// The address as imported to the underlying integration source.
        /// </summary>
        public BasicOutputAddress OutputAddress
        {
            get { return outputAddress; }
            // The setters are public, so a handler can change these values. Other handlers of the
            // same event see the change, because they share the instance.
            set { outputAddress = value; }
        }
        /// <summary>
        /// Optionally, provides comments.  The EventType dictates whether
        /// this is defined or not.  NOTE: All records in error have a comment.
        /// </summary>
        public string OutputMessage
        {
            get { return outputMessage; }
            set { outputMessage = value; }
        }

        private BasicAddress currentAddress;
        /// <summary>
        /// The record as read back from the destination after an update.
        /// </summary>
        public BasicAddress CurrentAddress
        {
            get { return currentAddress; }
            set { currentAddress = value; }
        }
    }
}
