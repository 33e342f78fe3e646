/*
 * Totals the conflicts held in named ConflictReport objects and lets the user choose how to
 * resolve them. Reports live in a synchronized Hashtable keyed by ReportName. AddReport and
 * RemoveReport adjust the running count and attach or detach handlers that change it while the
 * form is visible. Each time the form becomes visible, the buttons are disabled, all reports are
 * recounted on a thread-pool thread, and CountCompleted shows the total and enables the buttons
 * again. Each button stores a ConflictReportDialogResult and closes the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TalmeRia.Integration;
using TalmeRia.Util;

namespace TalmeRia.Gui
{
	public partial class ConflictReports : System.Windows.Forms.Form, System.IDisposable
	{
		/// <summary>
		/// The handlers are kept in fields so they can also be passed to BeginInvoke, which reruns
		/// them on the UI thread.
		/// </summary>
		private ConflictReport.ConflictEventHandler conflictAddedEvent;
		private ConflictReport.ConflictEventHandler conflictRemovedEvent;
		/// <summary>
		/// Hashtable.Synchronized guards single calls only; enumerations lock SyncRoot, as
		/// GetReports does.
		/// </summary>
		private System.Collections.Hashtable reports;

		/// <summary>
		/// delegate used for dirty async retrieval of conflicts count
		/// </summary>
		private delegate int CountHandler();
		private CountHandler countConflictsHandler;
		private delegate void SetLabelDelegate(int count);

		private int count;

		/// <summary>
		/// Stays Nothing if the form closes without a button press.
		/// </summary>
		private ConflictReportDialogResult conflictResolutionResult;

		public ConflictReports()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			reports						= Hashtable.Synchronized(new Hashtable());
			countConflictsHandler		= new CountHandler(CountConflicts);
			conflictAddedEvent			= new ConflictReport.ConflictEventHandler(report_ConflictAddedEvent);
			conflictRemovedEvent		= new ConflictReport.ConflictEventHandler(report_ConflictRemovedEvent);
			count						= 0;
			conflictResolutionResult	= ConflictReportDialogResult.Nothing;
		}

		#region Clean up
		/// <summary>
		/// Because the class lists IDisposable again, using blocks and IDisposable calls reach this
		/// method, which detaches from every report before clearing.
		/// </summary>
		public new void Dispose()
		{
			foreach(ConflictReport report in reports.Values)
			{
				if(report != null)
				{
					report.OnAddConflict -= conflictAddedEvent; report.OnRemoveConflict -= conflictRemovedEvent;
				}
			}
			reports.Clear();
			base.Dispose ();
		}
		#endregion

		#region Report Management
		public ConflictReport GetReport(string name)
		{
			// An unknown name returns null.
			return (ConflictReport)reports[name];
		}
		public void AddReport (TalmeRia.Integration.ConflictReport report)
		{
			lock(report.SyncRoot)
			{
				count += report.Count;
				report.OnAddConflict += conflictAddedEvent; report.OnRemoveConflict += conflictRemovedEvent;
			}
			// A duplicate ReportName makes Hashtable.Add throw ArgumentException.
			reports.Add(report.ReportName, report);
		}
		public void RemoveReport (string reportName)
		{
			ConflictReport report = (ConflictReport)reports[reportName];
			// Unknown names are ignored.
			if(report != null)
			{
				lock(report.SyncRoot)
				{
					count -= report.Count;
					report.OnAddConflict -= conflictAddedEvent; report.OnRemoveConflict -= conflictRemovedEvent;
				}
				reports.Remove(report.ReportName);
			}
		}
		public ConflictReport[] GetReports ()
		{
			ConflictReport[] retval;
			lock(reports.SyncRoot)
			{
				// The array is sized and filled under one lock, so callers get a snapshot that
				// stays consistent while reports are added or removed.
				retval = new ConflictReport[reports.Count];
				reports.Values.CopyTo(retval,0);
			}
			return retval;
		}
		#endregion

		#region Dialog Management
		public DialogResult ShowThreadSafeDialog (IWin32Window owner)
		{
			// ensure that we are running on the thread that owns the form
			if(this.InvokeRequired && !this.IsDisposed)
			{
				ShowDialogDelegate showDialog = new ShowDialogDelegate(this.ShowThreadSafeDialog);
				object[] args = {null};
				// Reruns this method on the owning thread; Invoke blocks until the dialog closes
				// and returns its result.
				return (DialogResult)this.Invoke(showDialog, args);
			}
			// show dialog as modal window
			else
			{
				if(!this.IsDisposed)
				{
					if(this.Visible){this.Hide();} // hide if one else is using it
					return this.ShowDialog(owner);
				}
				// A disposed form is never shown.
				return DialogResult.Abort;
			}
		}
		public DialogResult ShowThreadSafeDialog ()
		{
			return ShowThreadSafeDialog(null);
		}

		/// <summary>
		/// refreshes the conflict dialog
		/// </summary>
		private void RefreshLayout(int count)
		{
			if(!this.IsDisposed)
			{
				if(this.InvokeRequired)
				{
					// BeginInvoke queues the call instead of waiting, so the calling thread
					// returns at once.
					BeginInvoke(new SetLabelDelegate(RefreshLayout), new object[]{count});
				}
				else
				{
					
					this.count = count;
					// For example, a total of 3 shows "3 conflicts".
					string countString	= count.ToString()+" conflicts";
					this.lblConflictCount.Text = countString;
				}
			}
		}
		private void report_ConflictAddedEvent(object sender, ConflictEventArgs args)
		{
			if(!this.IsDisposed)
			{
				// Events that arrive while the form is hidden change nothing; the recount when it
				// becomes visible includes them.
				if(this.Visible)
				{
					if(this.InvokeRequired)
					{
						BeginInvoke(conflictAddedEvent, new object[]{sender, args});
					}
					else
					{
						count++; RefreshLayout(count);
					}
				}
			}
		}
		private void report_ConflictRemovedEvent(object sender, ConflictEventArgs args)
		{
			if(!this.IsDisposed)
			{
				if(this.Visible)
				{
					if(this.InvokeRequired)
					{
						BeginInvoke(conflictRemovedEvent, new object[]{sender, args});
					}
					else
					{
						count--; RefreshLayout(count);
					}
				}
			}
		}
		#endregion
		#region Button Handlers
		private void btnHandleOneByOne_Click(object sender, EventArgs e)
		{
			// Each button sets one result: Handle One by One gives Selections, Accept QuickBooks
			// gives RejectAll, and Accept TalmeRia gives AcceptAll.
			this.conflictResolutionResult = ConflictReportDialogResult.Selections;
			this.Close ();
		}
		private void btnKeepQB_Click(object sender, System.EventArgs e)
		{
			this.conflictResolutionResult = ConflictReportDialogResult.RejectAll;
			this.Close ();
		}
		private void btnKeepDS_Click(object sender, System.EventArgs e)
		{
			this.conflictResolutionResult = ConflictReportDialogResult.AcceptAll;
			this.Close ();
		}
		private void DisableButtons()
		{
			if(!this.IsDisposed)
			{
				if(this.InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(DisableButtons));
				}
				else
				{
					this.Cursor = Cursors.WaitCursor;
					this.btnHandleOneByOne.Enabled	= false;
					this.btnKeepDS.Enabled			= false;
					this.btnKeepQB.Enabled			= false;
				}
			}
		}
		private void EnableButtons()
		{
			if(!this.IsDisposed)
			{
				if(this.InvokeRequired)
				{
					BeginInvoke(new MethodInvoker(EnableButtons));
				}
				else
				{
					this.Cursor = Cursors.Default;
					this.btnHandleOneByOne.Enabled	= true;
					this.btnKeepDS.Enabled			= true;
					this.btnKeepQB.Enabled			= true;
				}
			}
		}

		#endregion

		#region Async Waiting Conflicts Count
		private int CountConflicts()
		{
			// This local shadows the field; RefreshLayout stores the fresh total into the field on
			// the UI thread. GetReports copies the reports under SyncRoot, so adds and removes on
			// other threads do not break the enumeration.
			int count = 0;
			foreach(ConflictReport report in GetReports())
			{
				if(report != null)
				{
					count += report.Count;
				}
			}
			return count;
		}
		private void CountCompleted (IAsyncResult ar)
		{
			// AsyncState holds the handler that was passed to BeginInvoke; EndInvoke returns its
			// count and rethrows any exception it raised.
			CountHandler handler	= (CountHandler)ar.AsyncState;
			int retval				= handler.EndInvoke(ar);
			// This runs on a pool thread, so both calls marshal themselves onto the UI thread.
			RefreshLayout (retval);
			EnableButtons ();
		}

		#endregion


		private void ConflictReports_VisibleChanged(object sender, EventArgs e)
		{
			if(!this.IsDisposed)
			{
				if(this.Visible)
				{
					// The buttons stay disabled until CountCompleted has shown the fresh total.
					DisableButtons();
					// The handler itself is passed as state so CountCompleted can call EndInvoke
					// on it.
					countConflictsHandler.BeginInvoke(
							new AsyncCallback(CountCompleted), 
							countConflictsHandler);
				}
			}
		}

		#region Public Properties
		public ConflictReportDialogResult ConflictResolutionResult
		{
			// Read this after the dialog has closed.
			get{return conflictResolutionResult;}
		}
		#endregion
	}
}
