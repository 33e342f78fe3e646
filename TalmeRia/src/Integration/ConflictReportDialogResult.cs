namespace TalmeRia.Integration
{
	/// <summary>
	/// The choice made in the ConflictReports dialog.
	/// </summary>
	public enum ConflictReportDialogResult
	{
		Nothing,
		AcceptAll,
		RejectAll,
		Selections
	}
}
