using System;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Shows a piece of HTML. Placeholder: the behaviour comes with issue 8.
	/// </summary>
	public class Browser : Form
	{
		public Browser(string html) { throw new NotImplementedException(); }
	}
}
