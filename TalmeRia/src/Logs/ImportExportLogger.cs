using TalmeRia.Core;
using TalmeRia.Integration;
using TalmeRia.IO;
using TalmeRia.Settings;
using TalmeRia.Util.Cryptography;
using System;
using System.IO;

namespace TalmeRia.Logs
{
	class ImportExportLogger : IDisposable
	{
		bool isDisposed = false;
		
		CsvWriter csvWriter;
		public ImportExportLogger(IImporter importer, string filePath)
			: this(filePath)
		{
			importer.OnAddressCreated += new ImportExportEvent(OnAddressCreated);
			importer.OnAddressDeleted += new ImportExportEvent(OnAddressDeleted);
			importer.OnAddressError += new ImportExportEvent(OnAddressError);
			importer.OnAddressSkipped += new ImportExportEvent(OnAddressSkipped);
			importer.OnAddressUpdated += new ImportExportEvent(OnAddressUpdated);
		}
		/// <summary>
		/// Exports only report errors and skips, so no created, updated or deleted rows come from
		/// an exporter.
		/// </summary>
		public ImportExportLogger(IExporter exporter, string filePath)
			: this(filePath)
		{
			exporter.OnAddressError += new ImportExportEvent(OnAddressError);
			exporter.OnAddressSkipped += new ImportExportEvent(OnAddressSkipped);
		}


		/// <summary>
		/// Every row must supply exactly header.Length values, in this order, so the columns line
		/// up. A row is 2 + 17 Qb + 30 Ds = 49 values.
		/// </summary>
		string[] header =
				{
					"Action"
					, "Message"
					, "QbBuilding Or Firm"
					, "QbUnparsed Name"
					, "QbDeliveryLine1"
					, "QbDeliveryLine2"
					, "QbLastline"
					, "QbForeign Id"
					, "QbFirst"
					, "QbMiddle"
					, "QbLast"
					, "QbUserdata"
					, "QbUserdata2"
					, "QbUserdata3"
					, "QbUserdata4"
					, "QbUserdata5"
					, "QbUserdata6"
					, "QbUserdata7"
					, "QbUserdata8"
					, "DsForeignid"
					, "DsFirmnameanswer"
					, "DsDeliveryaddressline1answer"
					, "DsDeliveryaddressline2answer"
					, "DsCitynameanswer"
					, "DsStatecodeanswer"
					, "DsZipplus4answer"
					, "DsFirmorrecipientinput"
					, "DsUnparsednameinput"
					, "DsDeliveryaddressline1input"
					, "DsDeliveryaddressline2input"
					, "DsLastlineinput"
					, "DsCitynameinput"
					, "DsStatecodeinput"
					, "DsZipcodeinput"
					, "DsFirstnameinput"
					, "DsMiddlenameinput"
					, "DsLastnameinput"
					, "DsNameinputparsedyn"
					, "DsDpvconfirmationind"
					, "DsModified"
					, "DsListpk"
					, "DsUserdata"
					, "DsUserdata2"
					, "DsUserdata3"
					, "DsUserdata4"
					, "DsUserdata5"
					, "DsUserdata6"
					, "DsUserdata7"
					, "DsUserdata8"
				};

		private ImportExportLogger(string filePath)
		{
			// A new file name is picked rather than appending to an old log. If "sync.csv" exists,
			// "sync1.csv", "sync2.csv" and so on are tried until one is free.
			string extension = Path.GetExtension(filePath);
			string shortName = filePath.Substring(0, filePath.LastIndexOf(extension));
			string suffix = "";
			int i = 0;
			while(File.Exists(shortName + suffix + extension))
			{
				i++;
				suffix = i.ToString();
			}
			filePath =shortName + suffix + extension;

			byte[] encKey = UserSettings.Settings.GetFileEncKey();
			// The log is encrypted with the user's file key, so it can only be read back with that
			// same key.
			Stream stream = Encryption.CreateEncryptionStream(new FileStream(filePath, FileMode.Append), encKey);
			// The header is written as the first row, before any event row.
			csvWriter = new CsvWriter(stream, header.Length);
			foreach (string h in header)
			{
				csvWriter.Write(h);
			}

		}


		~ImportExportLogger()
		{
			// The file stream may have been finalized first; its rows are lost then.
			try
			{
				Dispose();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		#region event absorbers
		void OnAddressUpdated(object sender, ImportExportRecordEventArgs args)
		{
			LogEvent("Updated", args);
		}

		/// <summary>
		/// In verbose mode every skip is logged. Otherwise the routine messages are dropped, and so
		/// is any skip with a null message.
		/// </summary>
		void OnAddressSkipped(object sender, ImportExportRecordEventArgs args)
		{
			if (Logger.Verbose)
			{
				LogEvent("Skipped", args);
				return;
			}
			else
			{
				if (args.OutputMessage != null
					&& !args.OutputMessage.Equals("Has not changed since last sync")
					&& !args.OutputMessage.Equals("Address data is blank")
					&& !args.OutputMessage.Equals("Address value null or insufficient")
					)
				{
					LogEvent("Skipped", args);
				}
			}

		}

		void OnAddressError(object sender, ImportExportRecordEventArgs args)
		{
			LogEvent("Error", args);
		}

		void OnAddressDeleted(object sender, ImportExportRecordEventArgs args)
		{
			LogEvent("Deleted", args);
		}

		void OnAddressCreated(object sender, ImportExportRecordEventArgs args)
		{
			LogEvent("Created", args);
		}
		#endregion

		/// <summary>
		/// Qb columns hold the original address and Ds columns the corrected one. Either may be
		/// null, and then its columns are written blank.
		/// </summary>
		void LogEvent(string eventType, ImportExportRecordEventArgs args)
		{
			string msg = args.OutputMessage;
			BasicOutputAddress newAddr = args.OutputAddress;
			BasicAddress origAddr = args.BatchAddress;
			csvWriter.Write(eventType);
			csvWriter.Write(msg);
			writeQbAddress(origAddr);
			writeDsAddress(newAddr);
		}

		#region csvWriter Support Functions


		/// <summary>
		/// Writes 17 values, matching the Qb header columns. The blank branch must keep the same
		/// count.
		/// </summary>
		void writeQbAddress(BasicAddress address)
		{

			if (address != null)
			{
				csvWriter.Write(address.RecipientOrFirm);
				csvWriter.Write(address.UnparsedName);
				csvWriter.Write(address.DeliveryLine1);
				csvWriter.Write(address.DeliveryLine2);
				csvWriter.Write(address.Lastline);
				csvWriter.Write(address.ForeignId);
				csvWriter.Write(address.First);
				csvWriter.Write(address.Middle);
				csvWriter.Write(address.Last);
				csvWriter.Write(address.Userdata);
				csvWriter.Write(address.Userdata2);
				csvWriter.Write(address.Userdata3);
				csvWriter.Write(address.Userdata4);
				csvWriter.Write(address.Userdata5);
				csvWriter.Write(address.Userdata6);
				csvWriter.Write(address.Userdata7);
				csvWriter.Write(address.Userdata8);
			}
			else
			{
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
			}

		}

		/// <summary>
		/// Writes 30 values: 7 answer fields, 12 input fields, 3 status fields and 8 user data
		/// fields. Both blank branches must keep their counts in step with this.
		/// </summary>
		void writeDsAddress(BasicOutputAddress address)
		{
			if (address != null)
			{
				csvWriter.Write(address.ForeignId);
				csvWriter.Write(address.RecipientOrFirm);
				csvWriter.Write(address.DeliveryLine1);
				csvWriter.Write(address.DeliveryLine2);
				csvWriter.Write(address.City);
				csvWriter.Write(address.State);
				csvWriter.Write(address.ZipCode);
				if (address.Inputs != null)
				{
					csvWriter.Write(address.Inputs.RecipientOrFirm);
					csvWriter.Write(address.Inputs.UnparsedName);
					csvWriter.Write(address.Inputs.DeliveryLine1);
					csvWriter.Write(address.Inputs.DeliveryLine2);
					csvWriter.Write(address.Inputs.Lastline);
					csvWriter.Write(address.Inputs.City);
					csvWriter.Write(address.Inputs.State);
					csvWriter.Write(address.Inputs.ZipCode);
					csvWriter.Write(address.Inputs.First);
					csvWriter.Write(address.Inputs.Middle);
					csvWriter.Write(address.Inputs.Last);
					csvWriter.Write(address.Inputs.NameInputParsedInd);
				}
				else
				{
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
					csvWriter.Write("");
				}
				// Concatenating with "" turns the value into text, and a null becomes an empty
				// cell.
				csvWriter.Write("" + address.DpvConfInd);
				csvWriter.Write(address.Modified.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssZ"));
				// The cast selects the object overload of Write.
				csvWriter.Write((object)address.ListPk);
				csvWriter.Write(address.Userdata);
				csvWriter.Write(address.Userdata2);
				csvWriter.Write(address.Userdata3);
				csvWriter.Write(address.Userdata4);
				csvWriter.Write(address.Userdata5);
				csvWriter.Write(address.Userdata6);
				csvWriter.Write(address.Userdata7);
				csvWriter.Write(address.Userdata8);
			}
			else
			{
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
				csvWriter.Write("");
			}
		}

		#endregion


		#region IDisposable Members

		/// <summary>
		/// Calling Dispose more than once has no further effect. The writer is flushed first so
		/// buffered rows are written out before it is disposed.
		/// </summary>
		public void Dispose()
		{
			if (!isDisposed)
			{
				if (csvWriter != null)
				{
					csvWriter.Flush();
					csvWriter.Dispose();
				}
				isDisposed = true;
			}
		}

		#endregion
	}


}
