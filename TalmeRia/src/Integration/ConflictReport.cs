using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TalmeRia.Integration
{
	/// <summary>
	/// The conflicts of one address list. A list cannot sync again until its report is empty. The
	/// report is saved as XML into the stream its ReportStreamHandler creates (ReportName + ".xml").
	/// </summary>
	[XmlRoot("ConflictReport")]
	public class ConflictReport
	{
		public delegate void ConflictEventHandler(object sender, ConflictEventArgs args);
		public delegate Stream StreamHandler(ConflictReport report);

		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ConflictReport));

		private List<Conflict> conflicts = new List<Conflict>();
		private Hashtable userData = new Hashtable();
		private object syncRoot = new object();
		private bool temporary;

		/// <summary>
		/// Raised under SyncRoot after a conflict was added or replaced.
		/// </summary>
		public event ConflictEventHandler OnAddConflict;
		/// <summary>
		/// Raised under SyncRoot after a conflict was removed.
		/// </summary>
		public event ConflictEventHandler OnRemoveConflict;

		/// <summary>
		/// For the XML serializer.
		/// </summary>
		private ConflictReport()
		{
		}

		/// <summary>
		/// A temporary report lives in memory only; Save does nothing for it.
		/// </summary>
		public ConflictReport(bool temporary)
		{
			this.temporary = temporary;
		}

		public ConflictReport(string reportName, StreamHandler reportStreamHandler)
		{
			ReportName = reportName;
			ReportStreamHandler = reportStreamHandler;
		}

		/// <summary>
		/// Reads a report written by Save; null when the stream holds no readable report.
		/// </summary>
		public static ConflictReport Load(Stream stream)
		{
			try
			{
				return (ConflictReport)serializer.Deserialize(stream);
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		[XmlAttribute]
		public string ReportName { get; set; }

		[XmlIgnore]
		public string ReportFileName
		{
			get { return ReportName + ".xml"; }
		}

		[XmlIgnore]
		public StreamHandler ReportStreamHandler { get; set; }

		/// <summary>
		/// Whatever the owner keeps with the report, e.g. "AddressListSettings" -> the list.
		/// </summary>
		[XmlIgnore]
		public Hashtable UserData
		{
			get { return userData; }
		}

		/// <summary>
		/// A copy of the conflicts; settable for the XML serializer, which sets null for a report
		/// saved empty.
		/// </summary>
		[XmlElement("Conflict")]
		public Conflict[] Conflicts
		{
			get { lock (syncRoot) { return conflicts.ToArray(); } }
			set { lock (syncRoot) { conflicts = new List<Conflict>(value ?? new Conflict[0]); } }
		}

		public int Count
		{
			get { lock (syncRoot) { return conflicts.Count; } }
		}

		public object SyncRoot
		{
			get { return syncRoot; }
		}

		/// <summary>
		/// A conflict for a ForeignId already in the report replaces the older one.
		/// </summary>
		public void AddConflict(Conflict conflict)
		{
			lock (syncRoot)
			{
				int index = conflicts.FindIndex(c => c.ForeignId == conflict.ForeignId);
				if (index < 0)
					conflicts.Add(conflict);
				else
					conflicts[index] = conflict;
				Raise(OnAddConflict, conflict, index < 0 ? ConflictEventDetail.AddNew : ConflictEventDetail.ReplacedWithNew);
			}
		}

		public void RemoveConflict(Conflict conflict)
		{
			lock (syncRoot)
			{
				if (conflicts.Remove(conflict))
				{
					ConflictEventDetail detail = ConflictEventDetail.None;
					if (conflict.Resolution == ConflictResolution.Accept)
						detail = ConflictEventDetail.RemovedAccepted;
					else if (conflict.Resolution == ConflictResolution.Reject)
						detail = ConflictEventDetail.RemovedRejected;
					Raise(OnRemoveConflict, conflict, detail);
				}
			}
		}

		/// <summary>
		/// Drops every conflict; the next import finds those still standing again.
		/// </summary>
		public void PurgeConflicts()
		{
			lock (syncRoot)
			{
				Conflict[] old = conflicts.ToArray();
				conflicts.Clear();
				foreach (Conflict conflict in old)
					Raise(OnRemoveConflict, conflict, ConflictEventDetail.RemovedOutOfDate);
			}
		}

		public void Save()
		{
			if (temporary)
				return;
			lock (syncRoot)
			{
				using (Stream stream = ReportStreamHandler(this))
				{
					serializer.Serialize(stream, this);
				}
			}
		}

		private void Raise(ConflictEventHandler handler, Conflict conflict, ConflictEventDetail detail)
		{
			if (handler != null)
				handler(this, new ConflictEventArgs(conflict, detail));
		}
	}
}
