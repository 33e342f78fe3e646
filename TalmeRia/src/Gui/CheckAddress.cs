/*
 * Builds a fixed-size dialog that puts an AddressView of the record as entered on the left and ten
 * prefilled text boxes on the right, all placed by absolute bounds. The caller shows it and, after
 * OK, reads the edited values through the read-only properties, which return the boxes' text at
 * the time they are read. ForeignId comes back unchanged from the record. Nothing is validated or
 * saved here.
 */
using System;
using System.Windows.Forms;
using TalmeRia.Core;

namespace TalmeRia.Gui
{
	/// <summary>
	/// Shows an address as it was entered in QuickBooks beside fields holding the same values, which
	/// the user corrects before pressing OK. Cancel leaves the record as it is.
	/// </summary>
	public class CheckAddress : Form
	{
		private string foreignId;
		private TextBox txtUnparsedName = new TextBox();
		private TextBox txtFirstName = new TextBox();
		private TextBox txtMiddleName = new TextBox();
		private TextBox txtLastName = new TextBox();
		private TextBox txtFirmOrRecipient = new TextBox();
		private TextBox txtDeliveryLine1 = new TextBox();
		private TextBox txtDeliveryLine2 = new TextBox();
		private TextBox txtCity = new TextBox();
		private TextBox txtState = new TextBox();
		private TextBox txtZip = new TextBox();

		/// <summary>
		/// The logon and the keys are those the address is validated under; the dialog itself
		/// calls no service, the handler reports the result.
		/// </summary>
		public CheckAddress(string user, string password, BasicAddress address, long listPk, long customerPk, long storePk,
			long companyPk, string description, bool developerMode)
		{
			// Kept apart because no box shows it, so the corrected values read back after OK can
			// still be matched to the record they came from.
			foreignId = address.ForeignId;
			Text = Properties.Resources.DAQI_Title + " - " + description;
			// Adds the id and the list key in parentheses after the description.
			if (developerMode)
				Text += " (" + address.ForeignId + ", list " + listPk + ")";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = false;
			// Above QuickBooks, where the address was just entered.
			TopMost = true;
			// Wide enough for both groups, the right one ending at x 550, and tall enough for the
			// button row at y 383.
			ClientSize = new System.Drawing.Size(560, 415);

			Label intro = new Label();
			intro.Text = "Please check the address as entered in QuickBooks and correct it where needed.";
			intro.SetBounds(10, 10, 540, 20);
			GroupBox entered = new GroupBox();
			entered.Text = "As entered";
			entered.SetBounds(10, 35, 240, 340);
			AddressView view = new AddressView();
			view.Location = new System.Drawing.Point(10, 20);
			// The view shows the passed object itself, while the boxes only get its strings, so
			// typing in a box leaves the address unchanged.
			view.Address = address;
			entered.Controls.Add(view);
			GroupBox corrected = new GroupBox();
			corrected.Text = "Corrected";
			corrected.SetBounds(260, 35, 290, 340);
			AddRow(corrected, "Name:", txtUnparsedName, address.UnparsedName, 0);
			AddRow(corrected, "First:", txtFirstName, address.First, 1);
			AddRow(corrected, "Middle:", txtMiddleName, address.Middle, 2);
			AddRow(corrected, "Last:", txtLastName, address.Last, 3);
			AddRow(corrected, "Firm/Recipient:", txtFirmOrRecipient, address.RecipientOrFirm, 4);
			AddRow(corrected, "Delivery line 1:", txtDeliveryLine1, address.DeliveryLine1, 5);
			AddRow(corrected, "Delivery line 2:", txtDeliveryLine2, address.DeliveryLine2, 6);
			AddRow(corrected, "City:", txtCity, address.City, 7);
			AddRow(corrected, "State:", txtState, address.State, 8);
			AddRow(corrected, "Zip:", txtZip, address.ZipCode, 9);

			Button ok = new Button();
			ok.Text = "OK";
			// Pressing either button closes a ShowDialog call and returns this result, with no
			// click handler needed.
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			ok.SetBounds(390, 383, 75, 25);
			cancel.SetBounds(475, 383, 75, 25);
			Controls.Add(intro);
			Controls.Add(entered);
			Controls.Add(corrected);
			Controls.Add(ok);
			Controls.Add(cancel);
			// Enter means OK and Escape means Cancel.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void AddRow(GroupBox group, string caption, TextBox box, string value, int row)
		{
			Label label = new Label();
			label.Text = caption;
			// Rows sit 27 pixels apart and each label starts 3 pixels below its box; row 9 puts
			// the label at 266 and the box at 263 to 283, inside the 340-high group.
			label.SetBounds(10, 23 + row * 27, 95, 20);
			box.SetBounds(105, 20 + row * 27, 175, 20);
			// A null field shows as an empty box and reads back as "", so the text properties
			// never return null.
			box.Text = value;
			group.Controls.Add(label);
			group.Controls.Add(box);
		}

		/// <summary>
		/// What went wrong in the dialog; it calls no service, so nothing does.
		/// </summary>
		public Exception Error { get { return null; } }
		/// <summary>
		/// Each reads its box at call time, untrimmed, so read it after ShowDialog returns and
		/// before the form is disposed.
		/// </summary>
		public string FirstName { get { return txtFirstName.Text; } }
		public string MiddleName { get { return txtMiddleName.Text; } }
		public string LastName { get { return txtLastName.Text; } }
		public string DeliveryLine1 { get { return txtDeliveryLine1.Text; } }
		public string DeliveryLine2 { get { return txtDeliveryLine2.Text; } }
		public string ForeignId { get { return foreignId; } }
		public string FirmOrRecipient { get { return txtFirmOrRecipient.Text; } }
		public string UnparsedName { get { return txtUnparsedName.Text; } }
		public string City { get { return txtCity.Text; } }
		public string State { get { return txtState.Text; } }
		public string Zip { get { return txtZip.Text; } }
	}
}
