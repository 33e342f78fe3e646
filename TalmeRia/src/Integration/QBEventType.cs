namespace TalmeRia.Integration
{
	/// <summary>
	/// Kind of a QuickBooks event notification: a list (name) event or a transaction event.
	/// </summary>
	public enum QBEventType
	{
		None,
		List,
		Txn
	}
}
