namespace TalmeRia.Update
{
	/// <summary>
	/// The kind of update file, taken from its extension; stored by name in settings.xml.
	/// </summary>
	public enum UpdateType
	{
		Zip,
		Msp,
		Msi
	}
}
