namespace TalmeRia.Core
{
	/// <summary>
	/// Which tray animation the progress display plays.
	/// </summary>
	public enum AnimationState
	{
		Importing,
		Exporting,
		Waiting
	}
}
