using System;
using System.Windows.Forms;
using TalmeRia.Core;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Lets the user check and correct one address. Placeholder: the behaviour comes with issue 12.
	/// </summary>
	public class CheckAddress : Form
	{
		public CheckAddress(string user, string password, BasicAddress address, long listPk, long customerPk, long storePk,
			long companyPk, string description, bool developerMode) { throw new NotImplementedException(); }

		public Exception Error { get { throw new NotImplementedException(); } }
		public string FirstName { get { throw new NotImplementedException(); } }
		public string MiddleName { get { throw new NotImplementedException(); } }
		public string LastName { get { throw new NotImplementedException(); } }
		public string DeliveryLine1 { get { throw new NotImplementedException(); } }
		public string DeliveryLine2 { get { throw new NotImplementedException(); } }
		public string ForeignId { get { throw new NotImplementedException(); } }
		public string FirmOrRecipient { get { throw new NotImplementedException(); } }
		public string UnparsedName { get { throw new NotImplementedException(); } }
		public string City { get { throw new NotImplementedException(); } }
		public string State { get { throw new NotImplementedException(); } }
		public string Zip { get { throw new NotImplementedException(); } }
	}
}
