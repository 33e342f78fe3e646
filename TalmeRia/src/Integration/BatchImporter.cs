/*
 * Writes addresses as rows of an encrypted CSV file, then on Flush uploads the file and deletes it
 * once the list reports HasUploaded. The constructor either creates the file anew and resets
 * ItemsWritten, or decrypts the existing file into memory and writes it back through a fresh
 * encrypted stream so new rows follow the old ones. Write counts each non-null address in
 * ItemsWritten and stops with CancelException once Cancel has run or JobControl leaves Synching;
 * Flush then uses ItemsWritten to decide whether to upload or just remove the file.
 */
using System;
using System.IO;

using TalmeRia.Logs;
using TalmeRia.Exceptions;
using TalmeRia.AddressLists;
using TalmeRia.Core;

namespace TalmeRia.Integration {

	public class BatchImporter : AbstractImporter {
		private bool queueValidate;
		private bool hasFlushed;
		private SyncStateChange StateChangeCallback;
		private TextWriter writer;
		private bool cancelRequested;
		private ListCredential listCredential;
		private string filename;
		/// <summary>
		/// Column order of every row; Write makes one writer.Write call per column in this same
		/// order, seventeen in all.
		/// </summary>
		private string[] header = new string[] { "DeliveryLine1", "DeliveryLine2", "Lastline", "Building Or Firm", "Unparsed Name", "Foreign Id", "Userdata 1", "Userdata 2", "Userdata 3", "Userdata 4", "Userdata 5", "Userdata 6", "Userdata 7", "Userdata 8", "First", "Middle", "Last" };

		/// <summary>
		/// queueValidate defaults to true and is passed on to the upload.
		/// </summary>
		public BatchImporter(string filename, ListCredential listCredential, SyncStateChange StateChangeCallback, bool overwriteExistingFile) : this(filename, listCredential, StateChangeCallback, overwriteExistingFile, true) { }

		public BatchImporter(string filename, ListCredential listCredential, SyncStateChange StateChangeCallback, bool overwriteExistingFile, bool queueValidate) {
			this.filename = filename;
			this.listCredential = listCredential;
			this.queueValidate = queueValidate;
			if(overwriteExistingFile) {
				Stream csvOut = QBAddressList.AddEncryption(new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.SequentialScan));
				writer = new TalmeRia.IO.CsvWriter(csvOut, header);
				// A new file restarts the count at zero; appending keeps the count already held in
				// ListSettings.
				listCredential.ListSettings.ItemsWritten = 0;
			} else {
				// The file is encrypted as one stream, so the rows it holds are written again
				// ahead of the new ones.
				MemoryStream current = new MemoryStream();
				// Reading the whole file into memory must come before filename is reopened with
				// FileMode.Create, which truncates it.
				using(Stream csvIn = QBAddressList.AddDecryption(File.OpenRead(filename))) {
					csvIn.CopyTo(current);
				}
				Stream csvOut = QBAddressList.AddEncryption(new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.SequentialScan));
				current.WriteTo(csvOut);
				writer = new TalmeRia.IO.CsvWriter(csvOut, header.Length);
			}
			this.StateChangeCallback = StateChangeCallback;
		}

		public override void Write(BasicAddress[] addresses, int offset, int length) {
			if(length > addresses.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			if(offset >= addresses.Length) {
				throw new ArgumentOutOfRangeException("offset");
			}
			// Cancellation is checked before each address, so rows written before a cancel stay in
			// the file and in ItemsWritten.
			for(int i = offset; i < offset + length; i++) {
				if(cancelRequested || SynchState.Synching != JobControl.State) {
					throw new CancelException();
				}
				// Null entries are reported as skipped and are not counted.
				if(null != addresses[i]) {
					listCredential.ListSettings.ItemsWritten += 1;
					BasicAddress addr = addresses[i];
					writer.Write(addr.DeliveryLine1);
					writer.Write(addr.DeliveryLine2);
					writer.Write(addr.Lastline);
					writer.Write(addr.RecipientOrFirm);
					writer.Write(addr.UnparsedName);
					writer.Write(addr.ForeignId);
					writer.Write(addr.Userdata);
					writer.Write(addr.Userdata2);
					writer.Write(addr.Userdata3);
					writer.Write(addr.Userdata4);
					writer.Write(addr.Userdata5);
					writer.Write(addr.Userdata6);
					writer.Write(addr.Userdata7);
					writer.Write(addr.Userdata8);
					writer.Write(addr.First);
					writer.Write(addr.Middle);
					writer.Write(addr.Last);
					ReportAddressCreated(addr, null, "Address written to CSV");
				} else {
					ReportAddressSkipped(null, null, "Address value null");
				}
			}
		}

		public override void Flush() {

			string listName = listCredential.ListSettings.Name;
			Logger.LogVerbose("flushing " + listName);

			// Later calls return here, so the writer is closed and an upload attempted at most
			// once; the flag is set before the work, so a Flush that throws is not run again.
			if(hasFlushed) {
				Logger.LogVerbose(listName + " was already flushed");
				return;
			}
			hasFlushed = true;

			writer.Flush();
			writer.Close();

			Int64? listPk = listCredential.ListSettings.ListPk;
			Int64 customerPk = listCredential.Settings.CustomerInfo.PrimaryKey;
			Int64 storePk = listCredential.Settings.Store.PrimaryKey;

			//at the message to display to the end used confirming that we have some data to upload

			if(listCredential.ListSettings.ItemsWritten > 0) {

				// These flags are set before the upload, so they stay set even if the upload
				// fails.
				listCredential.ListSettings.HasExtracted = true;
				if(listCredential.ListSettings.FullSync) {
					listCredential.ListSettings.LastExtractFull = true;
				} else {
					listCredential.ListSettings.LastExtractFull = false;
				}

				string baseFilename = Path.GetFileNameWithoutExtension(filename);
				string stateMessage = "Uploading " + baseFilename;
				if(StateChangeCallback != null) {
					StateChangeCallback(this, new SyncStateChangeEventArgs(stateMessage));
				} else {
					Logger.Log(stateMessage);
				}

				//upload the crap and then delete the crap.

				QBAddressList.UploadFile(listCredential.ListSettings, listCredential.Settings, filename, queueValidate);

				// The local file is deleted and completion reported only when
				// ListSettings.HasUploaded is true after UploadFile; otherwise the encrypted file
				// stays on disk.
				if(listCredential.ListSettings.HasUploaded) {

					if(File.Exists(filename)) {
						File.Delete(filename);
					}

					// For example, 12 rows from "list.csv" give "list uploaded 12  addresses to
					// TalmeRia.", with the doubled space coming from the two appends.
					string completeMessage = baseFilename + " uploaded " + listCredential.ListSettings.ItemsWritten + " ";

					completeMessage += " addresses to TalmeRia.";
					if(TalmeRia.Core.JobControl.Progress != null && !JobControl.Progress.IsDisposed) {
						JobControl.Progress.Tell(completeMessage, false);
					} else {
						Logger.Log(completeMessage);
					}

					Int64? listId = listCredential.ListSettings.ListPk;
				}
			} else {
				// With no rows written, the file is deleted without any upload.
				if(File.Exists(filename)) {
					File.Delete(filename);
				}
				if(JobControl.Progress != null && !JobControl.Progress.IsDisposed) {
					JobControl.Progress.Tell("No addresses to upload to TalmeRia.", false);
				} else {
					Logger.Log("No addresses to upload to TalmeRia.");
				}
			}
		}

		public override void Cancel() {

			// Set first, so Write throws CancelException on its next address even without a
			// server job to cancel or when cancelling it fails.
			cancelRequested = true;
			if(null == listCredential.ListSettings.ListPk) {
				return;
			}
			Int64 listPk = listCredential.ListSettings.ListPk.Value;
			string listName = listCredential.ListSettings.Name;
			Int64 customerPk = listCredential.Settings.CustomerInfo.PrimaryKey;
			Int64 storePk = listCredential.Settings.Store.PrimaryKey;

			Core.Synchronizer.CancelDaqiJob(listPk, listName, customerPk, storePk, "Canceled", false);
		}

		private bool disposed;
		public override bool IsDisposed {
			get { return disposed; }
		}
		public override void Dispose() {
			// Only the first call disposes the writer; later calls do nothing.
			if(!disposed) {
				writer.Dispose();
			}
			disposed = true;
		}
	}

}
