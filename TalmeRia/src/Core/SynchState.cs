namespace TalmeRia.Core
{
	/// <summary>
	/// The state of the job run (JobControl.State). Synching is the only state in which jobs keep
	/// running; every other state makes them stop.
	/// </summary>
	public enum SynchState
	{
		Dead,
		Synching,
		Canceling,
		Exiting,
		WindowClosed
	}
}
