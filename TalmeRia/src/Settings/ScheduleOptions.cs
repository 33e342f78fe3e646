using System;

namespace TalmeRia.Settings
{
	/// <summary>
	/// A schedule: every FrequencyCount Frequency ("Hours", "Days", "Weeks", "Months") when
	/// IsEvery is set, otherwise on the checked weekdays; at the time of day of Time. A value type,
	/// so a copy can be edited and assigned back.
	/// </summary>
	public struct ScheduleOptions
	{
		public string Frequency;
		public int FrequencyCount;
		public DateTime Time;
		public bool IsEvery;
		public bool MON;
		public bool TUE;
		public bool WED;
		public bool THUR;
		public bool FRI;
		public bool SAT;
		public bool SUN;
	}
}
