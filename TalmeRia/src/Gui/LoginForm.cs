/*
 * Builds a fixed-size dialog with a user name row and a masked password row. Clicking OK or
 * pressing Enter passes the typed text to the LoginMethod delegate. The form closes with OK only
 * when that delegate returns true; otherwise it stays open for another try. Cancel or Escape
 * closes it with Cancel.
 */
using System;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Asks for the TalmeRia user name and password and hands them to the given LoginMethod.
	/// </summary>
	public class LoginForm : Form
	{
		private LoginMethod login;
		private TextBox txtUsername = new TextBox();
		private TextBox txtPassword = new TextBox();

		public LoginForm(LoginMethod login)
		{
			this.login = login;
			Text = Properties.Resources.DAQI_Title + " Login";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(300, 110);
			txtPassword.UseSystemPasswordChar = true;
			Button ok = new Button();
			ok.Text = "OK";
			// OK has no DialogResult of its own, so clicking it never closes the form by itself;
			// only OkClick does that, after a successful login.
			ok.Click += new EventHandler(OkClick);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			AddRow("User name:", txtUsername, 10);
			AddRow("Password:", txtPassword, 40);
			ok.SetBounds(130, 75, 75, 25);
			cancel.SetBounds(215, 75, 75, 25);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The label sits 3 pixels below the box's top so its text lines up with the box's text.
		/// </summary>
		private void AddRow(string caption, TextBox box, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.SetBounds(10, top + 3, 80, 20);
			box.SetBounds(90, top, 200, 20);
			Controls.Add(label);
			Controls.Add(box);
		}

		private void OkClick(object sender, EventArgs e)
		{
			if (login(txtUsername.Text, txtPassword.Text))
				DialogResult = DialogResult.OK;
		}
	}
}
