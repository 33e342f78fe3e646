using System;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Represents statistical values.
	/// </summary>
	public class Statistics
	{
		/// <summary>
		/// 	<para>The <see cref="Statistics"/> constructor.</para>
		/// </summary>
		public Statistics(int submitted, int processed, int good, double accuracy, int bad, int corrected, String status)
		{
			// Values are stored as given with no range checks. Accuracy sits between good and bad
			// in the parameter list, so positional callers must keep that order.
			this.submitted = submitted;
			this.processed = processed;
			this.good = good;
			this.accuracy = accuracy;
			this.bad = bad;
			this.corrected = corrected;
			this.status = status;
		}

		/// <summary>
		/// Constructor, that specifies all default values.
		/// </summary>
		public Statistics()
		{
		}

		private int submitted;
		/// <summary>
		/// Gets/Sets submitted property.
		/// </summary>
		public int Submitted
		{
			get { return submitted; }
			set { submitted = value; }
		}

		private int processed;
		/// <summary>
		/// Gets/Sets processed property.
		/// </summary>
		public int Processed
		{
			get { return processed; }
			set { processed = value; }
		}

		private int good;
		/// <summary>
		/// Gets/Sets good property.
		/// </summary>
		public int Good
		{
			get { return good; }
			set { good = value; }
		}

		/// <summary>
		/// Accuracy is never derived from the counts here; it stays as set even when counts change.
		/// </summary>
		private double accuracy;
		/// <summary>
		/// Gets/Sets accuracy property.
		/// </summary>
		public double Accuracy
		{
			get { return accuracy; }
			set { accuracy = value; }
		}

		private int bad;
		/// <summary>
		/// Gets/Sets bad property.
		/// </summary>
		public int Bad
		{
			get { return bad; }
			set { bad = value; }
		}

		private int corrected;
		/// <summary>
		/// Gets/Sets corrected property.
		/// </summary>
		public int Corrected
		{
			get { return corrected; }
			set { corrected = value; }
		}

		/// <summary>
		/// Null when the parameterless constructor is used.
		/// </summary>
		private string status;

		/// <summary>
		/// Gets/Sets status property.
		/// </summary>
		public string Status
		{
			get { return status; }
			set { status = value; }
		}
	}
}
