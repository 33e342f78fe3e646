using System;
using TalmeRia.Core;

namespace TalmeRia.Integration
{
	/// <summary>
	/// A record changed both in QuickBooks and on TalmeRia since the last export. Kept in a
	/// ConflictReport and stored with it as XML, hence the settable properties.
	/// </summary>
	public class Conflict
	{
		public Conflict()
		{
			// Member 0 of ConflictResolution is Accept, so the "no choice yet" value is set here.
			Resolution = ConflictResolution.DoNothing;
		}

		public Conflict(string foreignId, string description, BasicAddress current, BasicOutputAddress output)
			: this()
		{
			ForeignId = foreignId;
			Description = description;
			Current = current;
			Output = output;
		}

		public string ForeignId { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// The record as it is now in QuickBooks.
		/// </summary>
		public BasicAddress Current { get; set; }
		/// <summary>
		/// The record as corrected by TalmeRia.
		/// </summary>
		public BasicOutputAddress Output { get; set; }
		/// <summary>
		/// The user's choice for this conflict.
		/// </summary>
		public ConflictResolution Resolution { get; set; }

		public override string ToString()
		{
			return "Conflict " + ForeignId + " " + Description + " (" + Resolution + ")" + Environment.NewLine
				+ "QuickBooks:" + Environment.NewLine + Current + "TalmeRia:" + Environment.NewLine + Output;
		}
	}
}
