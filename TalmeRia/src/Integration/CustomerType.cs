namespace TalmeRia.Integration
{
	/// <summary>
	/// Which address of a customer a list holds. The member names are stored in Userdata8 and
	/// compared with "Billing" and "Shipping".
	/// </summary>
	public enum CustomerType
	{
		Billing,
		Shipping,
		Both
	}
}
