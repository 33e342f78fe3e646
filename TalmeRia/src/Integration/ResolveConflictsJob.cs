/*
 * Runs as a job that asks the user how to handle address conflicts found during synchronization,
 * then applies that choice. Run shows a Yes/No prompt and the conflict dialog, then passes whole
 * reports, or the per-conflict selections, to Resolve. Resolve pushes accepted conflicts into the
 * list's QuickBooks importer and writes rejected ones to a CSV file in a resolutions folder.
 * Conflicts leave their report only after the import/export run finishes. A list's sync job is
 * queued again only when the caller asks for it or its report has been emptied. Init first takes
 * reports for full-sync lists out of the collection by queueing their jobs directly.
 */
using System;
using System.Windows.Forms;

using Interop.QBFC6;

using TalmeRia.Core;
using TalmeRia.Jobs;

using TalmeRia.Settings;
using TalmeRia.Qbfc5;
using TalmeRia.AddressLists;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using TalmeRia.Gui;

namespace TalmeRia.Integration
{
	class ResolveConflictsJob : TalmeRia.Jobs.Job
	{
		bool isShutdown = false;

		/// <summary>
		/// Shared report collection from the creator: Init prunes it, and Run shows its dialog,
		/// reads its reports and disposes it before resolving.
		/// </summary>
		ConflictReports conflictReports = null;

		public ResolveConflictsJob(ConflictReports conflictReports)
			: base("ResolveConflictsJob", null)
		{
			this.conflictReports = conflictReports;
		}

		public override void Init()
		{
//these lines will  add FullSync Jobs into the JobController
//this is only appropriate for local execution, not QBA
			ConflictReport[] conflictReports = this.conflictReports.GetReports();
			foreach (ConflictReport report in conflictReports)
			{
				AddressListSettings settings = (AddressListSettings)report.UserData["AddressListSettings"];
				if (QBAddressList.IsFullSync(settings, IntegrationType.Local)) {

					Job job = QBAddressList.GetJob(settings, settings.CompanySettings);
					if (job != null)
					{
						Monitor.GetInstance().JobControl.AddJob(job);
					}

					this.conflictReports.RemoveReport(report.ReportName);
				}
			}
		}

//this resolve can be called from the gui,
//accepted conflicts will be Patch (or Patched on QBA)
//rejected conflicts will be exported to CSV 

//if tryQueueJob is true and all conflicts in the list are resolved
//then the job for that list will
//be added to the joblist and thus executed.

		public void Resolve(ConflictReport report, bool isAccepted, bool tryQueueJob)
		{
			AddressListSettings settings = (AddressListSettings)report.UserData["AddressListSettings"];
			// The resets below are applied to the clone, not to settings, which is still used
			// afterwards to name the list and to fetch its job.
			AddressListSettings execSettings = (AddressListSettings)settings.Clone();
			execSettings.HasImported = true;
			execSettings.ItemsWritten = 0;
			execSettings.LastExport = new DateTime(0);

			try
			{
				Conflict[] conflicts = report.Conflicts;
				// The exporter feeds this report's conflicts to whichever importer is chosen
				// below, and its Count sets the progress total.
				IExporter conflictExporter = new ConflictExporter(conflicts, isAccepted);
				IImporter importer = null;
				string resultsfolder = "resolutions";
				string csvName = resultsfolder + @"\" + report.ReportName + ".csv";

				string action = isAccepted ? "accepted" : "rejected";
				JobControl.Progress.Tell("Resolving " + action + " conflicts in " + execSettings.CompanySettings.CompanyName + "_" + execSettings.Name);
				JobControl.Progress.TotalAvailable = conflictExporter.Count;

				bool writeLog = false;
				// Accepted conflicts go through the list's own importer into the company file and
				// get an import log. Rejected ones go to a CSV file named after the report, such
				// as resolutions\ReportA.csv, relative to the current directory.
				if (isAccepted)
				{
					QBListType aListType = QBAddressList.GetListType(execSettings.Name);
					QBAddressList addressList = new QBAddressList(execSettings.CompanySettings.CompanyFile, DateTime.Now, false, aListType, IntegrationType.Local, execSettings);
					importer = addressList.Importer;
					writeLog = true;
				}
				else
				{
					if (!System.IO.Directory.Exists(resultsfolder))
					{
						System.IO.Directory.CreateDirectory(resultsfolder);
					}

					ListCredential listCredential = new ListCredential();
					listCredential.ListSettings = execSettings;
					listCredential.CompanyFile = execSettings.CompanySettings.CompanyFile;
					listCredential.Settings = execSettings.CompanySettings;

					importer = new BatchImporter(csvName, listCredential, null, true);
				}
				try
				{
					string name = execSettings.CompanySettings.CompanyName + "_" + execSettings.Name;
					ImportExportStats stats = new ImportExportStats(importer);

					QBAdapter adapter = new QBAdapter();
					// Progress from the adapter is forwarded to the job's progress display by
					// adapter_OnProgressChange.
					adapter.OnProgressChange += new ProgressChangedEvent(adapter_OnProgressChange);

					try
					{

						DateTime start = DateTime.UtcNow;

						if (writeLog)
						{
							// The log file name combines the job controller's RunSequence, read as
							// DateTime ticks and formatted, with the company and list name.
							DateTime dt = new DateTime(Monitor.GetInstance().JobControl.RunSequence);
							string logName = "logs/import_" + dt.ToString("yyyy.MM.dd_HH.mm.ss") + "_" + name + ".log";
							// The logger wraps only the run, so it is disposed as soon as the
							// import finishes and before the importer is disposed in the finally
							// block.
							using (ImportExportLogger logger = new ImportExportLogger(importer, logName))
							{
								adapter.RunImportExport(importer, conflictExporter);
							}
						}
						else
						{
							adapter.RunImportExport(importer, conflictExporter);
						}
						TimeSpan timeSpan = DateTime.UtcNow - start;
					}
					catch (ListNotFoundException)
					{
						TalmeRia.Core.JobControl.Progress.Tell(name + " no longer exists on TalmeRia", false);
						return;
					}

					// Removing each conflict fires the report's OnRemoveConflict handlers, which
					// ResolveAsSelected uses to mirror the removal in the original report.
					foreach (Conflict aConflict in conflicts)
					{
						report.RemoveConflict(aConflict);
					}

					JobControl.Progress.Tell(stats.Total + " conflicts resolved for " + name, false);
					// Whole-report callers pass true. ResolveAsSelected passes false and decides
					// for itself once both halves are done.
					if (tryQueueJob == true)
					{
						//if done?  add job again...
						Job job = QBAddressList.GetJob(settings, settings.CompanySettings);
						if (job != null)
						{
							Monitor.GetInstance().JobControl.AddJob(job);
						}
					}
				}
				finally
				{
					importer.Dispose();
				}
			}
			catch (IncorrectFileOpenException)
			{
				string message = "Company file currently open does not match \"" + execSettings.CompanySettings.CompanyFile + "\". Skipping this list.";
				JobControl.Progress.Tell(message, false);
			}//don't abort for these possible errors...
			catch (QBConnectionException ex)
			{
				Logger.LogException(ex);
				string name = settings.CompanySettings.CompanyName + "_" + settings.Name;
				string tell = name + " could not connect to QuickBooks and will be skipped for this sync.  " + ex.Message;
				JobControl.Progress.Tell(tell, false);
			}
			catch (Exception ex)
			{
				if (ex.Data != null)
				{
					string key = this.GetType().ToString() + ".Resolve(ConflictReport report, bool isAccepted).";
					ex.Data.Add(key + "isAccepted", isAccepted);
				}
				throw;
			}
		}

		/// <summary>
		/// Splits a report by each conflict's chosen resolution and resolves the accepted and
		/// rejected halves separately. Conflicts marked with any other resolution stay in the
		/// report.
		/// </summary>
		public void ResolveAsSelected(ConflictReport report)
		{
			AddressListSettings settings = (AddressListSettings)report.UserData["AddressListSettings"];
			JobControl.Progress.Tell("Preparing to resolve selected conflicts in " + settings.CompanySettings.CompanyName + "_" + settings.Name);

			ConflictReport accepted = new ConflictReport(true);
			ConflictReport rejected = new ConflictReport(true);
			lock (report.SyncRoot)
			{
				foreach (Conflict aConflict in report.Conflicts)
				{
					if (aConflict.Resolution == ConflictResolution.Accept)
					{
						accepted.AddConflict(aConflict);
					}
					else if (aConflict.Resolution == ConflictResolution.Reject)
					{
						rejected.AddConflict(aConflict);
					}
				}
			}

			if (accepted.Count > 0)
			{
				// The temporary report carries the settings that Resolve reads and a link back to
				// the original, which OnRemoveSelectedConflict uses to drop each resolved conflict
				// from it. The original is then saved with whatever remains.
				accepted.UserData.Add("AddressListSettings", settings);
				accepted.UserData.Add("OriginalReport", report);
				accepted.OnRemoveConflict += new ConflictReport.ConflictEventHandler(OnRemoveSelectedConflict);
				this.Resolve(accepted, true, false);
				report.Save();
			}
			if (rejected.Count > 0)
			{
				rejected.UserData.Add("AddressListSettings", settings);
				rejected.UserData.Add("OriginalReport", report);
				rejected.OnRemoveConflict += new ConflictReport.ConflictEventHandler(OnRemoveSelectedConflict);
				this.Resolve(rejected, false, false);
				report.Save();
			}
			//if done?  add job again...
			if (report.Count == 0)
			{
				Job job = QBAddressList.GetJob(settings, settings.CompanySettings);
				if (job != null)
				{
					Monitor.GetInstance().JobControl.AddJob(job);
				}
			}
			else
			{
				JobControl.Progress.Tell("There are still " + report.Count + " unresolved conflicts in " + settings.CompanySettings.CompanyName + "_" + settings.Name + ".  This list cannot be synchronized until all conflicts are resolved.");
			}
		}

		/// <summary>
		/// Called for each conflict a temporary report removes after its resolve run; it removes
		/// the same conflict from the original report stored in UserData.
		/// </summary>
		void OnRemoveSelectedConflict(object sender, ConflictEventArgs args)
		{
			ConflictReport resolved = (ConflictReport)sender;
			ConflictReport original = (ConflictReport)resolved.UserData["OriginalReport"];

			original.RemoveConflict(args.Conflict);
		}

#region IProgress Members

/// <summary>
/// Copies the adapter's progress value into the job's progress display.
/// </summary>
void adapter_OnProgressChange(object sender, ProgressEventArgs progressInfo)
{
	JobControl.Progress.SetDone(progressInfo.Progress);
}

#endregion

#region IJob Members

		/// <summary>
		/// Marks the job done in the finally block, whether the user resolved, declined or an
		/// exception escaped.
		/// </summary>
		public override void Run()
		{
			string message = "Lists with conflicts will not be synchronized";

			try
			{
				string title = "DAQI Unresolved Conflicts";
				JobControl.Progress.Tell("Checking Unresolved Conflicts");
				string prompt = "One or more address lists have unresolved conflicts and cannot be synchronized";
				JobControl.Progress.Tell(prompt, false);
				prompt += Environment.NewLine + "Would you like to resolve these conflicts now?";
				DialogResult dialogResult = MessageBox.Show(prompt, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				if (dialogResult == DialogResult.Yes)
				{
					// The chosen option and the report array are read before the collection is
					// disposed, and resolving then works from the array.
					conflictReports.ShowThreadSafeDialog();
					ConflictReportDialogResult option = conflictReports.ConflictResolutionResult;
					ConflictReport[] reports = conflictReports.GetReports();
					conflictReports.Dispose();

					// Accept all and reject all resolve every report whole and let each list's job
					// be queued again. Selections relies on the per-conflict choices made in
					// ConflictForm.
					if (option == ConflictReportDialogResult.AcceptAll)
					{
						foreach (ConflictReport aReport in reports)
						{
							this.Resolve(aReport, true, true);
							aReport.Save();
						}
					}
					else if (option == ConflictReportDialogResult.RejectAll)
					{
						foreach (ConflictReport aReport in reports)
						{
							this.Resolve(aReport, false, true);
							aReport.Save();
						}
					}
					else if (option == ConflictReportDialogResult.Selections)
					{
						ConflictForm conflicts = new ConflictForm(reports);
						conflicts.ShowDialog();
						conflicts.Dispose();
						// If the form does not allow resolving, the lists stay unsynchronized and
						// the user is told why.
						if (conflicts.CanResolve == true)
						{
							foreach (ConflictReport aReport in reports)
							{
								this.ResolveAsSelected(aReport);
							}
						}
						else
						{
							JobControl.Progress.Tell(message, false);
							return;
						}
					}
				}
				else if (dialogResult == DialogResult.No)
				{
					JobControl.Progress.Tell(message, false);
					return;
				}
			}
			finally
			{
				IsDone = true;
			}
		}

		public override void Shutdown()
		{
			if (!isShutdown)
			{
				isShutdown = true;
			}
		}

#endregion IJob Members
	}
}
