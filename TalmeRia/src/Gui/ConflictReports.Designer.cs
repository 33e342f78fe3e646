using System;
using System.Drawing;

namespace TalmeRia.Gui
{
	partial class ConflictReports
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConflictReports));
this.lblConflictCount = new System.Windows.Forms.Label();
this.btnKeepQB = new System.Windows.Forms.Button();
this.btnKeepDS = new System.Windows.Forms.Button();
this.btnHandleOneByOne = new System.Windows.Forms.Button();
this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
this.SuspendLayout();
// 
// lblConflictCount
// 
this.lblConflictCount.AutoSize = true;
this.lblConflictCount.Location = new System.Drawing.Point(41, 19);
this.lblConflictCount.Name = "lblConflictCount";
this.lblConflictCount.Size = new System.Drawing.Size(63, 13);
this.lblConflictCount.TabIndex = 1;
this.lblConflictCount.Text = "No conflicts";
// 
// btnKeepQB
// 
this.btnKeepQB.Location = new System.Drawing.Point(44, 45);
this.btnKeepQB.Name = "btnKeepQB";
this.btnKeepQB.Size = new System.Drawing.Size(123, 23);
this.btnKeepQB.TabIndex = 2;
this.btnKeepQB.Text = "Accept QuickBooks";
this.btnKeepQB.UseVisualStyleBackColor = true;
this.btnKeepQB.Click += new System.EventHandler(this.btnKeepQB_Click);
// 
// btnKeepDS
// 
this.btnKeepDS.Location = new System.Drawing.Point(44, 74);
this.btnKeepDS.Name = "btnKeepDS";
this.btnKeepDS.Size = new System.Drawing.Size(123, 23);
this.btnKeepDS.TabIndex = 3;
this.btnKeepDS.Text = "Accept TalmeRia";
this.btnKeepDS.UseVisualStyleBackColor = true;
this.btnKeepDS.Click += new System.EventHandler(this.btnKeepDS_Click);
// 
// btnHandleOneByOne
// 
this.btnHandleOneByOne.Location = new System.Drawing.Point(44, 103);
this.btnHandleOneByOne.Name = "btnHandleOneByOne";
this.btnHandleOneByOne.Size = new System.Drawing.Size(123, 23);
this.btnHandleOneByOne.TabIndex = 4;
this.btnHandleOneByOne.Text = "Handle One by One";
this.btnHandleOneByOne.UseVisualStyleBackColor = true;
this.btnHandleOneByOne.Click += new System.EventHandler(this.btnHandleOneByOne_Click);
// 
// ConflictReports
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(237)))), ((int)(((byte)(240)))));
this.ClientSize = new System.Drawing.Size(210, 142);
this.Controls.Add(this.btnHandleOneByOne);
this.Controls.Add(this.btnKeepDS);
this.Controls.Add(this.btnKeepQB);
this.Controls.Add(this.lblConflictCount);
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.Name = "ConflictReports";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "DAQI Conflicts";
this.VisibleChanged += new System.EventHandler(this.ConflictReports_VisibleChanged);
this.ResumeLayout(false);
this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblConflictCount;
		private System.Windows.Forms.Button btnKeepQB;
		private System.Windows.Forms.Button btnKeepDS;
		private System.Windows.Forms.Button btnHandleOneByOne;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
	}
}
