using System;

namespace TalmeRia.Integration
{
	/// <summary>
	/// A conflict added to or removed from a ConflictReport, and how.
	/// </summary>
	public class ConflictEventArgs : EventArgs
	{
		private Conflict conflict;
		private ConflictEventDetail detail;

		public ConflictEventArgs(Conflict conflict, ConflictEventDetail detail)
		{
			this.conflict = conflict;
			this.detail = detail;
		}

		public Conflict Conflict
		{
			get { return conflict; }
		}

		public ConflictEventDetail Detail
		{
			get { return detail; }
		}
	}
}
