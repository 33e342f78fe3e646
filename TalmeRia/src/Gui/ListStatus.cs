/*
 * Builds a read-only grid of sync results for each company in UserSettings, with each company's
 * lists shown below a bold summary row. The Load handler sets up two header rows and then calls
 * AddFile once per company, and each call returns the row where the next company starts. Each
 * summary row keeps its list count in hidden column 0 and an image in column 1. Clicking that
 * image swaps it between the two image keys and shows or hides that many rows below it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using FlexCell;


using TalmeRia.Settings;
using TalmeRia.Properties;

namespace TalmeRia.Gui
{
	public class ListStatus : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private FlexCell.Grid grid1;

		private const string CollapseImg = "Collapse";
		private const string ExpandImg = "Expand";

		/// <summary>
		/// Visible columns start at 1 because column 0 is hidden and holds each company row's
		/// child-row count.
		/// </summary>
		private const int ImgCol = 1;
		private const int ListNameCol = 2;
		private const int FinishedDateCol = 3;
		private const int ProcessedCol = 4;
		private const int UpdatedCol = 5;
		private const int ConflictsCol = 6;
		private const int GoodCol = 7;
		private const int BadCol = 8;
		private const int AccuracyCol = 9;
		private const int TotalCol = 10;

		public ListStatus()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Writes the company summary at beginRow and one row per list beneath it, and returns the
		/// row after the last list. For example, beginRow 3 with two lists fills rows 3 to 5 and
		/// returns 6.
		/// </summary>
		private int AddFile(CompanySettings company, int beginRow)
		{
			grid1.Cell(beginRow, ImgCol).SetImage(CollapseImg);
			grid1.Cell(beginRow, ListNameCol).Text = company.CompanyName;
			grid1.Cell(beginRow, ListNameCol).FontBold = true;

			DateTime? maxDate = null;
			int totalProcessed = 0;
			int totalUpdated = 0;
			int totalConflicts = 0;

			var totalGood = 0;
			var totalBad = 0;
			var totalItems = 0;

			// first pass, get dates and totals
			int row = beginRow + 1;
			if(company.Lists != null && company.Lists.Count > 0)
			{
				int listCount = company.Lists.Count;
				// Load reserves only one row per company, so the list rows are added here.
				grid1.Rows += listCount;
				// grid1_Click reads this count back to know how many rows below the company row to
				// show or hide.
				grid1.Cell(beginRow, 0).Text = listCount.ToString();
				foreach (var list in company.Lists.Values)
				{
					grid1.Cell(row, ListNameCol).Text = list.Name;

					if (list.Report != null)
					{
						// A report whose date is still DateTime.MinValue leaves that list row with
						// only its name.
						if (list.Report.ReportDate > new System.DateTime(0))
						{
							grid1.Cell(row, FinishedDateCol).Text = list.Report.ReportDate.ToString();
							if (!maxDate.HasValue)
							{
								maxDate = new DateTime(list.Report.ReportDate.Ticks);
							}
							else
							{
								DateTime thisDate = list.Report.ReportDate;
								// Keeps the latest report date across the company's lists.
								maxDate = maxDate.GetValueOrDefault() > thisDate ? maxDate : new DateTime(list.Report.ReportDate.Ticks);
							}

							// A list with a date but nothing processed still affects the Finished
							// date but adds nothing to the totals.
							if(list.Report.ImportProcessed > 0)
							{
								totalProcessed += list.Report.ImportProcessed;
								grid1.Cell(row, ProcessedCol).Text = list.Report.ImportProcessed.ToString();

								totalUpdated += list.Report.Updated;
								grid1.Cell(row, UpdatedCol).Text = list.Report.Updated.ToString();

								int conflicts = 0;
								if(list.ConflictReport != null)
								{
									conflicts = list.ConflictReport.Count;
									totalConflicts += conflicts;
								}
								grid1.Cell(row, ConflictsCol).Text = conflicts.ToString();

								// For example, 200 items with 15 bad addresses gives 185 good.
								int good = list.Report.TotalItems - list.Report.BadAddresses;
								totalGood += good;
								grid1.Cell(row, GoodCol).Text = good.ToString();

								int bad = list.Report.BadAddresses;
								totalBad += bad;
								grid1.Cell(row, BadCol).Text = list.Report.BadAddresses.ToString();

								// ValidatedAccuracy is held as a percentage, and format "P"
								// multiplies by 100 again, so 92.5 becomes 0.925 and is shown as
								// about 92.50 %.
								var accuracy = list.Report.ValidatedAccuracy / 100.00;
								grid1.Cell(row, AccuracyCol).Text = accuracy.ToString("P");

								totalItems += list.Report.TotalItems;
								grid1.Cell(row, TotalCol).Text = list.Report.TotalItems.ToString();
							}
						}
					}
					row++;
				}
			}

			if(maxDate != null)
				grid1.Cell(beginRow, FinishedDateCol).Text = maxDate.ToString();

			if(totalProcessed > 0)
			{
				grid1.Cell(beginRow, ProcessedCol).Text = totalProcessed.ToString();
				grid1.Cell(beginRow, UpdatedCol).Text = totalUpdated.ToString();
				grid1.Cell(beginRow, ConflictsCol).Text = totalConflicts.ToString();
				grid1.Cell(beginRow, GoodCol).Text = totalGood.ToString();
				grid1.Cell(beginRow, BadCol).Text = totalBad.ToString();
				// Company accuracy comes from the summed counts, not from an average of the list
				// percentages: 100 items with 10 bad plus 300 with 30 bad gives 360/400, which is
				// 90%.
				var accuracy = (double) (totalItems-totalBad) / (double) totalItems;
				grid1.Cell(beginRow, AccuracyCol).Text = accuracy.ToString("P");
				grid1.Cell(beginRow, TotalCol).Text = totalItems.ToString();
			}

			return row;
		}

		private void DaqiListStatus_Load(object sender, System.EventArgs e)
		{
			// Redrawing is off during the bulk fill and is turned back on at the end with a single
			// Refresh.
			grid1.AutoRedraw = false;
			
			var sets = UserSettings.Settings;
			grid1.Cols = 11;
			// Three rows hold the hidden row 0 and the two header rows, and there is one row for
			// each company.
			grid1.Rows = sets.Companies.Count + 3;

			// hide id columns
			grid1.Row(0).Visible = false;
			grid1.Column(0).Visible = false;

			// set up column headers
			grid1.Range(1, FinishedDateCol, 1, ConflictsCol).Merge();
			grid1.Cell(1, FinishedDateCol).Text = "Last Sync";
			grid1.Range(1, GoodCol, 1, TotalCol).Merge();
			grid1.Cell(1, GoodCol).Text = "Overall Stats";

			grid1.Cell(2, ListNameCol).Text = "Name";
			grid1.Cell(2, FinishedDateCol).Text = "Finished";
			grid1.Cell(2, ProcessedCol).Text = "Processed";
			grid1.Cell(2, UpdatedCol).Text = "Updated";
			grid1.Cell(2, ConflictsCol).Text = "Conflicts";
			grid1.Cell(2, GoodCol).Text = "Good";
			grid1.Cell(2, BadCol).Text = "Bad";
			grid1.Cell(2, AccuracyCol).Text = "Accuracy";
			grid1.Cell(2, TotalCol).Text = "Total";


			// The hidden row and the two header rows are fixed and cannot be scrolled.
			grid1.FixedRows = 3;
			grid1.LockButton = true;
		
			// Cells refer to these images by key through SetImage, and grid1_Click compares
			// ActiveCell.ImageKey against the same keys.
			grid1.Images.Add(Properties.Resources.collapse, CollapseImg);
			grid1.Images.Add(Properties.Resources.expand, ExpandImg);

			// add company names
			var beginRow = 3;
			var comps = sets.Companies.Values;
			foreach(var obj in comps)
			{
				var comp = (CompanySettings) obj;
				// Each company starts where the previous call stopped, so its list rows sit right
				// below its summary row.
				beginRow = AddFile(comp, beginRow);
			}

			// set up image cell crap...
			FlexCell.Range r = grid1.Range(1, ImgCol, grid1.Rows - 1, ImgCol);

			r.Alignment = FlexCell.AlignmentEnum.CenterCenter;
			r.BackColor = System.Drawing.SystemColors.Control;

			grid1.Column(ImgCol).Width = 18;
			grid1.Column(ImgCol).Locked = true;

			// Locks the whole grid so no cell can be edited.
			grid1.Locked = true;

			// autofit all columns
			grid1.Column(ListNameCol).AutoFit();
			grid1.Column(FinishedDateCol).AutoFit();
			grid1.Column(ProcessedCol).AutoFit();
			grid1.Column(UpdatedCol).AutoFit();
			grid1.Column(ConflictsCol).AutoFit();
			grid1.Column(GoodCol).AutoFit();
			grid1.Column(BadCol).AutoFit();
			grid1.Column(AccuracyCol).AutoFit();
			grid1.Column(TotalCol).AutoFit();

			grid1.AutoRedraw = true;
			grid1.Refresh();
		}

		/// <summary>
		/// Clicks on cells without either image key do nothing. Every group starts expanded and
		/// shows the collapse image.
		/// </summary>
		private void grid1_Click(object Sender, System.EventArgs e)
		{
			if (grid1.ActiveCell.ImageKey == ExpandImg)
			{
				// expand actual rows
				grid1.ActiveCell.SetImage(CollapseImg);

				int row = grid1.ActiveCell.Row;
				int numRows = grid1.Cell(row, 0).IntegerValue;

				// For example, a company at row 3 with two lists shows rows 4 to 5.
				SetRowVisible(row + 1, row + numRows, true);
				return;
			}

			if (grid1.ActiveCell.ImageKey == CollapseImg)
			{
				// collapse actual rows
				grid1.ActiveCell.SetImage(ExpandImg);

				int row = grid1.ActiveCell.Row;
				int numRows = grid1.Cell(row, 0).IntegerValue;

				SetRowVisible(row + 1, row + numRows, false);
			}
		}

		/// <summary>
		/// The range is inclusive, and when row2 is less than row1 no row changes.
		/// </summary>
		private void SetRowVisible(int row1, int row2, bool Value)
		{
			grid1.AutoRedraw = false;

			for (int i = row1; i <= row2; i++)
				grid1.Row(i).Visible = Value;

			grid1.AutoRedraw = true;
			grid1.Refresh();
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Hooks up the Load and Click handlers that drive the code above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListStatus));
			this.grid1 = new FlexCell.Grid();
			this.SuspendLayout();
			// 
			// grid1
			// 
			this.grid1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(245)))), ((int)(((byte)(250)))));
			this.grid1.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
			this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
			this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid1.Location = new System.Drawing.Point(0, 0);
			this.grid1.MultiSelect = false;
			this.grid1.Name = "grid1";
			this.grid1.Size = new System.Drawing.Size(596, 352);
			this.grid1.TabIndex = 0;
			this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
			this.grid1.Click += new FlexCell.Grid.ClickEventHandler(this.grid1_Click);
			// 
			// ListStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(237)))), ((int)(((byte)(240)))));
			this.ClientSize = new System.Drawing.Size(596, 352);
			this.Controls.Add(this.grid1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ListStatus";
			this.Text = "DAQI List Status";
			this.Load += new System.EventHandler(this.DaqiListStatus_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
