using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalmeRia.Integration;
using TalmeRia.Settings;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Shows the conflicts of the reports one at a time, the QuickBooks record beside the TalmeRia
	/// one, and records the user's choice in each conflict's Resolution: Keep QuickBooks rejects the
	/// TalmeRia record, Keep TalmeRia accepts it, Skip leaves the conflict in its report. CanResolve
	/// is true once every conflict was gone through; Cancel or closing the window leaves it false.
	/// </summary>
	public class ConflictForm : Form
	{
		private List<Conflict> conflicts = new List<Conflict>();
		private List<string> listNames = new List<string>();
		private int current;
		private bool canResolve;
		private Label lblConflict = new Label();
		private AddressView qbView = new AddressView();
		private AddressView dsView = new AddressView();

		public ConflictForm(ConflictReport[] reports)
		{
			foreach (ConflictReport report in reports)
			{
				AddressListSettings settings = (AddressListSettings)report.UserData["AddressListSettings"];
				foreach (Conflict conflict in report.Conflicts)
				{
					conflicts.Add(conflict);
					listNames.Add(settings.CompanySettings.CompanyName + "_" + settings.Name);
				}
			}
			Text = "Resolve Conflicts";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(480, 420);
			lblConflict.SetBounds(10, 10, 460, 20);
			Controls.Add(lblConflict);
			AddSide("QuickBooks", qbView, 10);
			AddSide("TalmeRia", dsView, 245);
			AddButton("Keep QuickBooks", 10, ConflictResolution.Reject);
			AddButton("Keep TalmeRia", 130, ConflictResolution.Accept);
			AddButton("Skip", 250, ConflictResolution.DoNothing);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(370, 385, 100, 25);
			Controls.Add(cancel);
			CancelButton = cancel;
			ShowConflict();
		}

		public bool CanResolve
		{
			get { return canResolve; }
		}

		private void AddSide(string caption, AddressView view, int left)
		{
			GroupBox box = new GroupBox();
			box.Text = caption;
			box.SetBounds(left, 35, 225, 340);
			view.Location = new System.Drawing.Point(10, 20);
			box.Controls.Add(view);
			Controls.Add(box);
		}

		private void AddButton(string caption, int left, ConflictResolution resolution)
		{
			Button button = new Button();
			button.Text = caption;
			button.SetBounds(left, 385, 110, 25);
			button.Click += delegate { Choose(resolution); };
			Controls.Add(button);
		}

		private void ShowConflict()
		{
			if (current == conflicts.Count)
			{
				canResolve = true;
				DialogResult = DialogResult.OK;
				return;
			}
			lblConflict.Text = "Conflict " + (current + 1) + " of " + conflicts.Count + " in " + listNames[current];
			qbView.Address = conflicts[current].Current;
			dsView.Address = conflicts[current].Output;
		}

		private void Choose(ConflictResolution resolution)
		{
			conflicts[current].Resolution = resolution;
			current++;
			ShowConflict();
		}
	}
}
