using System.Net;

namespace TalmeRia.Integration
{
	/// <summary>
	/// A signed-in user of the web application: its cookies and the store and customer selected
	/// last. -1 means none selected yet.
	/// </summary>
	internal class UserSession
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public CookieContainer Cookies { get; set; }
		public long UserPk { get; set; }
		public long Store { get; set; } = -1;
		public long Customer { get; set; } = -1;
	}
}
