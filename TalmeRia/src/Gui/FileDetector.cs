using System;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Asks the user to confirm that QuickBooks has the company file open: OK when it is open,
	/// Cancel to skip the file.
	/// </summary>
	public class FileDetector : Form
	{
		public FileDetector(string companyFile)
		{
			Text = Properties.Resources.DAQI_Title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(400, 110);
			Label message = new Label();
			message.Text = "QuickBooks is opening the company file\n" + companyFile + "\n\nClick OK once the file is open in QuickBooks.";
			message.SetBounds(10, 10, 380, 60);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(230, 75, 75, 25);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(315, 75, 75, 25);
			Controls.Add(message);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}
	}
}
