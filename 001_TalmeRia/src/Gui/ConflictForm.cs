using System;
using System.Windows.Forms;
using TalmeRia.Integration;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Lets the user resolve conflicts one by one. Placeholder: the behaviour comes with issue 10.
	/// </summary>
	public class ConflictForm : Form
	{
		public ConflictForm(ConflictReport[] reports) { throw new NotImplementedException(); }

		public bool CanResolve { get { throw new NotImplementedException(); } }
	}
}
