using System.Drawing;

namespace TalmeRia.Gui
{
	partial class AddressView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
this.lblZip = new System.Windows.Forms.Label();
this.lblState = new System.Windows.Forms.Label();
this.lblCity = new System.Windows.Forms.Label();
this.lblUnparsedName = new System.Windows.Forms.Label();
this.lblLastName = new System.Windows.Forms.Label();
this.lblFirmOrRecipient = new System.Windows.Forms.Label();
this.lblDeliveryLine2 = new System.Windows.Forms.Label();
this.lblDeliveryLine1 = new System.Windows.Forms.Label();
this.lblMiddleInitial = new System.Windows.Forms.Label();
this.lblFirstName = new System.Windows.Forms.Label();
this.SuspendLayout();
// 
// lblZip
// 
this.lblZip.AutoSize = true;
this.lblZip.Location = new System.Drawing.Point(6, 263);
this.lblZip.Name = "lblZip";
this.lblZip.Size = new System.Drawing.Size(22, 13);
this.lblZip.TabIndex = 44;
this.lblZip.Text = "Zip";
this.lblZip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblState
// 
this.lblState.AutoSize = true;
this.lblState.Location = new System.Drawing.Point(6, 241);
this.lblState.Name = "lblState";
this.lblState.Size = new System.Drawing.Size(32, 13);
this.lblState.TabIndex = 43;
this.lblState.Text = "State";
this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblCity
// 
this.lblCity.AutoSize = true;
this.lblCity.Location = new System.Drawing.Point(6, 216);
this.lblCity.Name = "lblCity";
this.lblCity.Size = new System.Drawing.Size(24, 13);
this.lblCity.TabIndex = 39;
this.lblCity.Text = "City";
this.lblCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblUnparsedName
// 
this.lblUnparsedName.AutoSize = true;
this.lblUnparsedName.Location = new System.Drawing.Point(6, 0);
this.lblUnparsedName.Name = "lblUnparsedName";
this.lblUnparsedName.Size = new System.Drawing.Size(84, 13);
this.lblUnparsedName.TabIndex = 36;
this.lblUnparsedName.Text = "Unparsed Name";
this.lblUnparsedName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblLastName
// 
this.lblLastName.AutoSize = true;
this.lblLastName.Location = new System.Drawing.Point(6, 85);
this.lblLastName.Name = "lblLastName";
this.lblLastName.Size = new System.Drawing.Size(27, 13);
this.lblLastName.TabIndex = 42;
this.lblLastName.Text = "Last";
this.lblLastName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblFirmOrRecipient
// 
this.lblFirmOrRecipient.AutoSize = true;
this.lblFirmOrRecipient.Location = new System.Drawing.Point(6, 134);
this.lblFirmOrRecipient.Name = "lblFirmOrRecipient";
this.lblFirmOrRecipient.Size = new System.Drawing.Size(76, 13);
this.lblFirmOrRecipient.TabIndex = 35;
this.lblFirmOrRecipient.Text = "Firm/Recipient";
this.lblFirmOrRecipient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblDeliveryLine2
// 
this.lblDeliveryLine2.AutoSize = true;
this.lblDeliveryLine2.Location = new System.Drawing.Point(6, 190);
this.lblDeliveryLine2.Name = "lblDeliveryLine2";
this.lblDeliveryLine2.Size = new System.Drawing.Size(77, 13);
this.lblDeliveryLine2.TabIndex = 38;
this.lblDeliveryLine2.Text = "Delivery HLine 2";
this.lblDeliveryLine2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblDeliveryLine1
// 
this.lblDeliveryLine1.AutoSize = true;
this.lblDeliveryLine1.Location = new System.Drawing.Point(6, 162);
this.lblDeliveryLine1.Name = "lblDeliveryLine1";
this.lblDeliveryLine1.Size = new System.Drawing.Size(77, 13);
this.lblDeliveryLine1.TabIndex = 37;
this.lblDeliveryLine1.Text = "Delivery HLine 1";
this.lblDeliveryLine1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblMiddleInitial
// 
this.lblMiddleInitial.AutoSize = true;
this.lblMiddleInitial.Location = new System.Drawing.Point(6, 59);
this.lblMiddleInitial.Name = "lblMiddleInitial";
this.lblMiddleInitial.Size = new System.Drawing.Size(25, 13);
this.lblMiddleInitial.TabIndex = 41;
this.lblMiddleInitial.Text = "M.I.";
this.lblMiddleInitial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// lblFirstName
// 
this.lblFirstName.AutoSize = true;
this.lblFirstName.Location = new System.Drawing.Point(6, 33);
this.lblFirstName.Name = "lblFirstName";
this.lblFirstName.Size = new System.Drawing.Size(26, 13);
this.lblFirstName.TabIndex = 40;
this.lblFirstName.Text = "First";
this.lblFirstName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
// 
// AddressView
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.AutoSize = true;
this.Controls.Add(this.lblZip);
this.Controls.Add(this.lblState);
this.Controls.Add(this.lblCity);
this.Controls.Add(this.lblUnparsedName);
this.Controls.Add(this.lblLastName);
this.Controls.Add(this.lblFirmOrRecipient);
this.Controls.Add(this.lblDeliveryLine2);
this.Controls.Add(this.lblDeliveryLine1);
this.Controls.Add(this.lblMiddleInitial);
this.Controls.Add(this.lblFirstName);
this.Name = "AddressView";
this.Size = new System.Drawing.Size(93, 276);
this.ResumeLayout(false);
this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblZip;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.Label lblCity;
		private System.Windows.Forms.Label lblUnparsedName;
		private System.Windows.Forms.Label lblLastName;
		private System.Windows.Forms.Label lblFirmOrRecipient;
		private System.Windows.Forms.Label lblDeliveryLine2;
		private System.Windows.Forms.Label lblDeliveryLine1;
		private System.Windows.Forms.Label lblMiddleInitial;
		private System.Windows.Forms.Label lblFirstName;
	}
}
