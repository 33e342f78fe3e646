using System;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Asks the user to open the company file in QuickBooks. Placeholder: the behaviour comes with
	/// issue 8.
	/// </summary>
	public class FileDetector : Form
	{
		public FileDetector(string companyFile) { throw new NotImplementedException(); }
	}
}
