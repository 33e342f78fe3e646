/*
 * Gives importers their outcome events. Subclasses supply Write, Flush, Cancel and disposal, and
 * report each record through the protected Report methods. Each of those methods wraps the
 * original record, the corrected record and a message in ImportExportRecordEventArgs and raises
 * the matching event. When an event has no subscribers, reporting does nothing.
 */
using TalmeRia.Core;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Base of the IImporter classes: the events and the protected methods that raise them.
	/// Handlers run on the calling thread.
	/// </summary>
	public abstract class AbstractImporter : IImporter
	{
		public event ReportConflictEvent OnConflict;
		public event ErrorEvent OnError;
		public event ImportExportEvent OnAddressCreated;
		public event ImportExportEvent OnAddressDeleted;
		public event ImportExportEvent OnAddressUpdated;
		public event ImportExportEvent OnAddressSkipped;
		public event ImportExportEvent OnAddressError;

		public abstract void Write(BasicAddress[] addresses, int offset, int length);
		public abstract void Flush();
		public abstract void Cancel();
		public abstract bool IsDisposed { get; }
		public abstract void Dispose();

		protected void ReportConflict(Conflict conflict)
		{
			// Copying the event into a local before the null check means the last subscriber
			// cannot leave between the check and the call.
			ReportConflictEvent handler = OnConflict;
			if (handler != null)
				handler(this, conflict);
		}

		protected void ReportAddressCreated(BasicAddress address, BasicOutputAddress newAddress, string message)
		{
			Raise(OnAddressCreated, new ImportExportRecordEventArgs(address, newAddress, message));
		}

		/// <summary>
		/// current is the record as read back from the destination after the update.
		/// </summary>
		protected void ReportAddressUpdated(BasicAddress address, BasicOutputAddress newAddress, string message, BasicAddress current)
		{
			// Only this path fills CurrentAddress, so OnAddressUpdated handlers can compare the
			// written record with what the destination now holds.
			ImportExportRecordEventArgs args = new ImportExportRecordEventArgs(address, newAddress, message);
			args.CurrentAddress = current;
			Raise(OnAddressUpdated, args);
		}

		protected void ReportAddressSkipped(BasicAddress address, BasicOutputAddress newAddress, string message)
		{
			Raise(OnAddressSkipped, new ImportExportRecordEventArgs(address, newAddress, message));
		}

		protected void ReportAddressError(BasicAddress address, BasicOutputAddress newAddress, string message)
		{
			Raise(OnAddressError, new ImportExportRecordEventArgs(address, newAddress, message));
		}

		/// <summary>
		/// The event's delegate is passed in as a parameter, which captures it the way the local
		/// does in ReportConflict; a null value means no subscribers and is skipped.
		/// </summary>
		private void Raise(ImportExportEvent handler, ImportExportRecordEventArgs args)
		{
			if (handler != null)
				handler(this, args);
		}
	}
}
