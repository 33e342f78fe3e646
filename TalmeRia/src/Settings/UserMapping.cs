namespace TalmeRia.Settings
{
	/// <summary>
	/// Copies a QuickBooks value into an address field: LocalField is the QBXML element asked of
	/// QuickBooks, LocalQuery the XPath that finds it in the response ($id is the record's ListID),
	/// RemoteField the name of the BasicAddress property that receives it. Stored in the settings
	/// XML with XmlSerializer.
	/// </summary>
	public class UserMapping
	{
		public string LocalField { get; set; }
		public string LocalQuery { get; set; }
		public string RemoteField { get; set; }
	}
}
