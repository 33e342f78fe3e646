using System;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Notifies a client that the adapter is reading and writing
    /// to IExporter and an IImporter.  ProgressEventArgs represents
    /// the values required to complete this transvers.
    /// </summary>
    public class ProgressEventArgs
    {
        /// <summary>
        /// Constructor method used with ProgressEvent.
        /// </summary>
        /// <param name="progress">The current progression of total addresses in the list.</param>
        /// <param name="total">The total number of addresses in the list.</param>
        /// <param name="outOf">Addresses out of scope being transfered to DuoPartyWeb.</param>
        public ProgressEventArgs(int progress, int total, int outOf)
        {
            // For example, new ProgressEventArgs(25, 100, 20) gives Progress 25, Total 100 and
            // OutOf 20. The values are stored unchecked, so negative counts or a Progress above
            // Total pass through.
            this.progress = progress;
            this.total = total;
            this.outOf = outOf;
        }

        /// <summary>
        /// Constructor used by QBAdapter: the percentage done, the addresses processed so far and
        /// the total. OutOf stays 0 and userState is not kept.
        /// </summary>
        public ProgressEventArgs(int percentComplete, int processed, int total, object userState)
            : this(processed, total, 0)
        {
            this.percentComplete = percentComplete;
        }

        /// <summary>
        /// These fields are set only in the constructor and have no setters, so an instance stays
        /// fixed once it is raised.
        /// </summary>
        private int progress;
        private int total;
        private int outOf;
        private int percentComplete;

        /// <summary>
        /// Gets the progress of the processed list of addresses.
        /// </summary>
        public int Progress
        {
            get { return this.progress;  }
        }

        /// <summary>
        /// Gets the percentage of the addresses processed.
        /// </summary>
        public int PercentComplete
        {
            get { return this.percentComplete; }
        }

        /// <summary>
        /// Gets the total number addresses in the list.
        /// </summary>
        public int Total
        {
            get { return this.total;  }
        }

        /// <summary>
        /// Gets the total number of addresses that were part of a successful transfer
        /// </summary>
        public int OutOf
        {
            get { return this.outOf ;  }
        }
    }
}
