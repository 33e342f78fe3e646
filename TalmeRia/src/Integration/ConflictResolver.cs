using System;
using TalmeRia.Core;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Conflict Resolution class used without a user interface to resolve 
    /// any conflicts that might occur during an import.
    /// </summary>
    internal class ConflictResolver
    {
        private IImporter accepted;
        private IImporter rejected;
        private bool isDisposed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="accepted">The import to be used when selecting the Corrected or Original records.</param>
        /// <param name="rejected">The import to be used when selecting the Rejected records.</param>
        public ConflictResolver(IImporter accepted, IImporter rejected)
        {
            this.accepted = accepted;
            this.rejected = rejected;
        }
        ~ConflictResolver()
        {
            // The importers are managed objects that may already be finalized, and they clean up
            // after themselves; only Flush or Dispose disposes them.
        }
        public void Dispose()
        {
            // The flag means repeated calls, such as Dispose after Flush, dispose each importer
            // only once.
            if (isDisposed == false)
            {
                accepted.Dispose();
                rejected.Dispose();
            }
            isDisposed = true;
        }
        /// <summary>
        /// Completes any remotely *outstanding* imports and disposes of the importers.
        /// </summary>
        public void Flush()
        {
            accepted.Flush();
            rejected.Flush();
            // Both importers are flushed before they are disposed.
            Dispose();
        }
        /// <summary>
        /// Corrects or rejects a conflict depending on the import ConflictEventDetail.
        /// </summary>
        /// <param name="sender">Not used, required for event delegation.</param>
        /// <param name="args">Contains the conflict and conflict detail.</param>
        public void Resolve(object sender, ConflictEventArgs args)
        {
            Conflict conflict = args.Conflict;
            ConflictEventDetail detail = args.Detail;

            // Only RemovedAccepted and RemovedRejected are handled; any other detail throws before anything is
            // written, with the conflict and detail attached to the exception's Data.
            if ((detail != ConflictEventDetail.RemovedAccepted) && (detail != ConflictEventDetail.RemovedRejected))
            {
                Exception e = new Exception("Unsupported conflict resolution type: " + detail);
                // Keys are prefixed with the method signature so the Data entries show where they
                // were added.
                string traceLocation = this.GetType().ToString() + ".Resolve(object sender, ConflictEventArgs args).";
                if (e.Data != null)
                {
					if(conflict != null)
					{
						e.Data.Add(traceLocation + "Conflict: ", conflict.ToString());
					}
					else
					{
						e.Data.Add(traceLocation + "Conflict: ", "null");
					}
					e.Data.Add(traceLocation + "ConflictDetail: ", detail.ToString());
                }
                throw e;
            }

            if (detail == ConflictEventDetail.RemovedAccepted)
            {
                this.Resolve(conflict, true);
            }
            else if (detail == ConflictEventDetail.RemovedRejected)
            {
                this.Resolve(conflict, false);
            }
        }

        /// <summary>
        /// Resolves the conflict between the current and original record with either an
        /// accepted or rejected import.
        /// </summary>
        /// <param name="conflict">The conflict to be resolved.</param>
        /// <param name="isAccepted">
        /// True if you are providing a resolution for the original or corrected;
        /// False if the rejected record is to be imported.
        /// </param>
        public void Resolve(Conflict conflict, bool isAccepted)
        {
			try
			{
                if (isAccepted == false)
				{
					// Rejected conflicts write the Current address and accepted ones the Output
					// address, each as a one-element batch (offset 0, count 1).
					rejected.Write(new BasicAddress[] { conflict.Current }, 0, 1);
				}
				else
				{
					accepted.Write(new BasicAddress[] { conflict.Output }, 0, 1);
				}
			}
			catch(Exception e)
			{
				string traceLocation = this.GetType().ToString() + ".Resolve(Conflict conflict, bool isAccepted).";
				if(e.Data != null)
				{
					// A null conflict makes the Write call throw, so the null case is recorded
					// here too.
					if(conflict != null)
					{
						e.Data.Add(traceLocation + "Conflict: ", conflict.ToString());
					}
					else
					{
						e.Data.Add(traceLocation + "Conflict: ", "null");
					}
					e.Data.Add(traceLocation + "IsAccepted: ", isAccepted);
				}
				// A bare throw keeps the original stack trace along with the added Data entries.
				throw;
			}
        }
        /// <summary>
        /// The importer that will write any conflicts selected as corrected to the completed
		/// address quality outputs.
        /// </summary>
        public IImporter Accepted
        {
            get { return accepted; }
        }
        /// <summary>
        /// The importer that will write any conflicts selected to be rejected to the rejected outputs.
        /// </summary>
        public IImporter Rejected
        {
            get { return rejected; }
        }
    }
}
