/*
 * Holds the counts, rates, times and accuracies of one sync run and moves them to and from XML and
 * text. Save writes one SyncReport element with a child per field. Load clears every field, then
 * parses each node whose name matches, so fields absent from the XML keep their cleared values.
 * Write appends an indented text summary, adding rates and upload count only in verbose developer
 * mode. RunSequence is neither saved nor loaded.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using TalmeRia.Logs;

namespace TalmeRia.Settings
{
	public class SyncReport : ICloneable
	{
		#region Private Member Variables

		/// <summary>
		/// Set only through RunSequence and reset by Clear; Save, Load and Write leave it out.
		/// </summary>
		long runSequence;

		string name;
		int totalItems;
		int exportProcessed;
		int importProcessed;
		int skipped;
		int updated;
		int sent;
		int uploadCount;
		int badAddresses;
		int maxToValidate;
		double qbDataAccuracy, exportProcessingRate, importProcessingRate, validatedAccuracy;
		TimeSpan exportTime, importTime;
		DateTime reportDate;

		#endregion

		#region Public Methods

		/// <summary>
		/// Every field is a value type or an immutable string, so the shallow copy shares nothing
		/// that can change.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Reads to the end of the reader, not just the SyncReport element. A value that fails to
		/// parse throws, leaving the fields read so far set and the rest cleared.
		/// </summary>
		public void Load(XmlReader textReader)
		{
			Clear();

			while (textReader.Read())
			{
				if (textReader.Name == "Name")
				{
					name = textReader.ReadString();
				}
				else if (textReader.Name == "TotalItems")
				{
					totalItems = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ExportProcessed")
				{
					exportProcessed = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ImportProcessed")
				{
					importProcessed = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "Skipped")
				{
					skipped = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "Updated")
				{
					updated = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "Sent")
				{
					sent = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "UploadCount")
				{
					uploadCount = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "BadAddresses")
				{
					badAddresses = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "MaxToValidate")
				{
					maxToValidate = int.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ExportProcessingRate")
				{
					exportProcessingRate = double.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ImportProcessingRate")
				{
					importProcessingRate = double.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ValidatedAccuracy")
				{
					validatedAccuracy = double.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "QbDataAccuracy")
				{
					qbDataAccuracy = double.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ExportTime")
				{
					exportTime = TimeSpan.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ImportTime")
				{
					importTime = TimeSpan.Parse(textReader.ReadString());
				}
				else if (textReader.Name == "ReportDate")
				{
					reportDate = DateTime.Parse(textReader.ReadString());
				}
			}
		}

		/// <summary>
		/// Writes into whatever element the writer has open. Numbers, times and the date use
		/// default ToString, so Load must run under a culture that parses them back.
		/// </summary>
		public void Save(XmlTextWriter textWriter)
		{
			textWriter.WriteStartElement("SyncReport");

			textWriter.WriteStartElement("Name");
			textWriter.WriteString(name);
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("TotalItems");
			textWriter.WriteString(totalItems.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ExportProcessed");
			textWriter.WriteString(exportProcessed.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ImportProcessed");
			textWriter.WriteString(importProcessed.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("Skipped");
			textWriter.WriteString(skipped.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("Updated");
			textWriter.WriteString(updated.ToString());
			textWriter.WriteEndElement();
			
			textWriter.WriteStartElement("Sent");
			textWriter.WriteString(sent.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("UploadCount");
			textWriter.WriteString(uploadCount.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("BadAddresses");
			textWriter.WriteString(badAddresses.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("MaxToValidate");
			textWriter.WriteString(maxToValidate.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ExportProcessingRate");
			textWriter.WriteString(exportProcessingRate.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ImportProcessingRate");
			textWriter.WriteString(importProcessingRate.ToString());
			textWriter.WriteEndElement();
			
			textWriter.WriteStartElement("ValidatedAccuracy");
			textWriter.WriteString(validatedAccuracy.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("QbDataAccuracy");
			textWriter.WriteString(qbDataAccuracy.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ExportTime");
			textWriter.WriteString(exportTime.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ImportTime");
			textWriter.WriteString(importTime.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteStartElement("ReportDate");
			textWriter.WriteString(reportDate.ToString());
			textWriter.WriteEndElement();

			textWriter.WriteEndElement();
		}

		/// <summary>
		/// Puts the name at indentationLevel tabs and each line one tab deeper, e.g. level 1 gives
		/// one tab and then two. It returns the builder's whole text, including anything already in
		/// it.
		/// </summary>
		public string Write(StringBuilder sb, int indentationLevel)
		{
			sb.Append('\t', indentationLevel);
			sb.AppendLine(name);
			indentationLevel++;
			sb.Append('\t', indentationLevel);
			sb.Append("Total Items In QB: ");
			sb.AppendLine(totalItems.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Export Time: ");
			sb.AppendLine(exportTime.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Export Records Processed: ");
			sb.AppendLine(exportProcessed.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Records Not Exported: ");
			sb.AppendLine(skipped.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Records Sent: ");
			sb.AppendLine(sent.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Import Time: ");
			sb.AppendLine(importTime.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Import Records Processed: ");
			sb.AppendLine(importProcessed.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Records Updated: ");
			sb.AppendLine(updated.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Bad Addresses: ");
			sb.AppendLine(badAddresses.ToString());
			sb.Append('\t', indentationLevel);
			sb.Append("Validated Accuracy: ");
			// "##0.00" keeps two decimals and at least one integer digit: 87.456 becomes "87.46%",
			// 0.5 becomes "0.50%".
			sb.AppendLine(validatedAccuracy.ToString("##0.00") + "%");
			sb.Append('\t', indentationLevel);
			sb.Append("Est. Overall Data Accuracy: ");
			sb.AppendLine(qbDataAccuracy.ToString("##0.00") + "%");
			
			// Needs both Logger.Verbose and the user's DeveloperMode setting.
			if (Logger.Verbose && UserSettings.Settings.DeveloperMode)
			{
				sb.Append('\t', indentationLevel);
				sb.Append("Export Processing Rate: ");
				sb.AppendLine(exportProcessingRate.ToString());
				sb.Append('\t', indentationLevel);
				sb.Append("Import Processing Rate: ");
				sb.AppendLine(importProcessingRate.ToString());
				sb.Append('\t', indentationLevel);
				sb.Append("UploadCount: ");
				sb.AppendLine(uploadCount.ToString());
			}

			return sb.ToString();
		}

		#endregion

		#region IComparer Implementation

		/// <summary>
		/// string.CompareTo is culture-sensitive. A null Name on a throws, while a null Name on b
		/// sorts before any string.
		/// </summary>
		public static int CompareByName(SyncReport a, SyncReport b)
		{
			return a.Name.CompareTo(b.Name);
		}

		/// <summary>
		/// Load calls this first, so reading into a used instance carries nothing over. reportDate
		/// becomes DateTime.MinValue.
		/// </summary>
		public void Clear()
		{
			name = string.Empty;
			totalItems = 0;
			exportProcessed = 0;
			importProcessed = 0;
			skipped = 0;
			updated = 0;
			sent = 0;
			uploadCount = 0;
			badAddresses = 0;
			maxToValidate = 0;
			
			qbDataAccuracy = 0.0;
			exportProcessingRate = 0.0;
			importProcessingRate = 0.0;
			validatedAccuracy =0.0;

			exportTime = new TimeSpan();
			importTime = new TimeSpan();

			reportDate = new DateTime();
			runSequence = 0;
		}

		#endregion

		#region Public Properties

		public long RunSequence
		{
			get { return runSequence; }
			set { runSequence = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		
		public int TotalItems
		{
			get { return totalItems; }
			set { totalItems = value; }
		}

		public int ExportProcessed
		{
			get { return exportProcessed; }
			set { exportProcessed = value; }
		}

		public int ImportProcessed
		{
			get { return importProcessed; }
			set { importProcessed = value; }
		}

		public int Skipped
		{
			get { return skipped; }
			set { skipped = value; }
		}

		public int Updated
		{
			get { return updated; }
			set { updated = value; }
		}

		public int Sent
		{
			get { return sent; }
			set { sent = value; }
		}

		public int UploadCount
		{
			get { return uploadCount; }
			set { uploadCount = value; }
		}

		public int BadAddresses
		{
			get { return badAddresses; }
			set { badAddresses = value; }
		}

		/// <summary>
		/// Kept through Save and Load but not shown by Write.
		/// </summary>
		public int MaxToValidate
		{
			get { return maxToValidate; }
			set { maxToValidate = value; }
		}

		public double ExportProcessingRate
		{
			get { return exportProcessingRate; }
			set { exportProcessingRate = value; }
		}

		public double ImportProcessingRate
		{
			get { return importProcessingRate; }
			set { importProcessingRate = value; }
		}
		
		public double ValidatedAccuracy
		{
			get { return validatedAccuracy; }
			set { validatedAccuracy = value; }
		}

		public double QbDataAccuracy
		{
			get { return qbDataAccuracy; }
			set { qbDataAccuracy = value; }
		}

		public TimeSpan ExportTime
		{
			get { return exportTime; }
			set { exportTime = value; }
		}

		public TimeSpan ImportTime
		{
			get { return importTime; }
			set { importTime = value; }
		}

		/// <summary>
		/// Written with default ToString and read back with DateTime.Parse; Write does not show it.
		/// </summary>
		public DateTime ReportDate
		{
			get { return reportDate; }
			set { reportDate = value; }
		}

		#endregion
		
	}
}
