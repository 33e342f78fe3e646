/*
 * Edits the scheduling, logging and sync preferences held in JobControl.Settings, plus helper
 * actions such as updating, integration and diagnostics. The form is created once and hidden
 * rather than closed: whenever it becomes visible the designer half reloads every control from the
 * settings, and Apply or Ok writes them back through SaveSettings. Cancel just hides the form, so
 * unsaved edits are replaced on the next showing. The two schedule radio buttons share
 * toggleOptions, which stores the chosen mode straight away and switches between the weekday boxes
 * and the frequency controls.
 */
using TalmeRia.Core;
using TalmeRia.Logs;
using System;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;
using TalmeRia.Integration;
using System.Text;

namespace TalmeRia.Gui
{
	public partial class Preferences
	{
		//Initialize the preferences
		public Preferences()
		{
			InitializeComponent();
            // Must follow InitializeComponent, since versionTag is created there.
            this.versionTag.Text = TalmeRia.Settings.UserSettings.Settings.CurrentVersion;
		}

		/// <summary>
		/// Saves without hiding, so the dialog stays open for more edits.
		/// </summary>
		void ApplyClick(object sender, EventArgs e)
		{
            SaveSettings();
		}

        void OkClick(object sender, EventArgs e)
        {
            // Saves before hiding; the form is reused, and its VisibleChanged handler reloads from
            // settings on the next showing.
            SaveSettings();
            //close this guy
            this.Hide();
        }

        /// <summary>
        /// Copies every control into JobControl.Settings and persists it with Save at the end. Both
        /// schedule modes are written whatever is selected, so the weekday flags and the frequency
        /// are kept while the other mode is active.
        /// </summary>
        private void SaveSettings()
        {
            //check the window dialog box
            if (progressWindow.Checked)
                JobControl.Settings.ShowDialog = true;
            else
                JobControl.Settings.ShowDialog = false;

            // Each options object is read from settings, changed, then assigned back to the same
            // property.
            TalmeRia.Settings.ScheduleOptions options = JobControl.Settings.Schedule;
            options.Frequency = frequency.Text;
            options.FrequencyCount = (int)frequencyCount.Value;
            options.Time = synchTime.Value;

            options.MON = chkMonday.Checked;
            options.TUE = chkTuesday.Checked;
            options.WED = chkWendsday.Checked;
            options.THUR = chkThursday.Checked;
            options.FRI = chkFriday.Checked;
            options.SAT = chkSaturday.Checked;
            options.SUN = chkSunday.Checked;
            options.IsEvery = optEvery.Checked;

            JobControl.Settings.Schedule = options;

            // The same variable is reused for the stop time; only its Time is set here.
            options = JobControl.Settings.StopTime;
            options.Time = stopTime.Value;
            JobControl.Settings.StopTime = options;

            //
            //Logging
            //
            options = JobControl.Settings.PruneLogsSchedule;
            options.Frequency = this.pruneLogsFrequency.Text;
            options.FrequencyCount = (int)this.pruneLogsFrequencyCount.Value;

            // check verboselogging
            Logger.Verbose = this.verboseLog.Checked;

            // Logger.Verbose is set directly above, while the prune schedule goes through settings
            // like the sync schedule.
            JobControl.Settings.PruneLogsSchedule = options;

            //
            //automatic synchronization
            //
            JobControl.Settings.MultiSynch = multiSync.Checked;
            // When canAuto is unchecked, its handler has already cleared multiSync, so MultiSynch
            // is saved as false.
            JobControl.Settings.CanAuto = canAuto.Checked;

            //
            // Interactive Settings
            //
            JobControl.Settings.InteractiveEnabled = this.interactiveEnabled.Checked;

            //save the sucker
            JobControl.Settings.Save();
        }

        void CancelClick(object sender, EventArgs e)
		{
			// Nothing is saved; edits disappear because showing the form again reloads from
			// settings.
			this.Hide();
		}
        
        void editUserPassButtonClick(object sender, EventArgs e)
        {
            Monitor.RequestValidation();
        }

        void integrateBooksButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Shown modally, so Dispose runs only after the user closes the detector.
                CompanyFileDetector cfd = new CompanyFileDetector();
                cfd.ShowDialog();
                cfd.Dispose();
            }
            catch (System.Net.WebException we)
            {
                // A WebException is logged, then raised both as a notifier balloon and as a
                // message box saying a connection is needed.
                Logger.LogException(we);
                string message = TalmeRia.Resources.Errors.ProblemCommunicatingWithServer;
                Notifier.ShowMessage(TalmeRia.Properties.Resources.DAQI_Title, message, TalmeRia.Logs.ToolTipType.Error);
                MessageBox.Show(TalmeRia.Properties.Resources.ConnectionRequiredForIntegrationSettings);
            }
        }

      
        /// <summary>
        /// Button availability is recomputed on every repaint: integration and updating are allowed
        /// only while JobControl.State is Dead, so they change state only when the form next
        /// repaints.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (JobControl.State != SynchState.Dead)
            {
                this.integrateBooksButton.Enabled = false;
                this.btnUpdateNow.Enabled = false;
            }
            else
            {
                this.integrateBooksButton.Enabled = true;
                this.btnUpdateNow.Enabled = true;
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Unchecking also clears multiSync, so multi-company sync is never left on without
        /// automatic sync; rechecking re-enables the controls but leaves multiSync unchecked.
        /// </summary>
        private void canAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (!canAuto.Checked)
            {
                multiSync.Checked = false;
                multiSync.Enabled = false;
                autoSynchOptions.Enabled = false;
            }
            else
            {
                multiSync.Enabled = true;
                autoSynchOptions.Enabled = true;
            }
        }

        private void viewLogs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The folder is resolved against the current working directory, not the executable's
            // folder.
            string pathForProcessStart = System.IO.Directory.GetCurrentDirectory();
            pathForProcessStart += "\\logs";
            try
            {
                // Starting a folder path asks the shell to open it in a file manager.
                System.Diagnostics.Process.Start(pathForProcessStart);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Without a program to open folders with (Mono with no file manager) the start
                // fails and nothing opens.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Shows a wait cursor while checking for updates. A null updater does nothing, no update
        /// gives an information box, and a found update installs only when no sync is running.
        /// </summary>
        void btnUpdateNow_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                TalmeRia.Update.AutoUpdater updater = TalmeRia.Update.AutoUpdater.GetInstance();
                if (updater != null)
                {
                    if (updater.CheckNow() == false)
                    {
                        System.Windows.Forms.MessageBox.Show("No updates were detected", "TalmeRia Address Quality Integrator", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // only install if allowed
                        if (JobControl.State == SynchState.Dead)
                        {
                            // close
                            this.Close();

                            // update and launch
                            updater.InstallUpdates(true);
                        }
                        else
                        {
                            // show pop-up
                            System.Windows.Forms.MessageBox.Show("Cannot update while a synchronization is running", "TalmeRia Address Quality Integrator", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // Besides logging, the exception is emailed with the configured username before
                // the generic error box appears.
                TalmeRia.Logs.LogManager.EmailException(ex, "Error in Update Now", JobControl.Settings.Username);
                string title = string.Format(TalmeRia.Resources.Errors.DAQIFormatTitle, TalmeRia.Resources.Errors.UpdateError);
                string message = string.Format("{0}  {1}", TalmeRia.Resources.Errors.UnexepectedError, TalmeRia.Resources.Errors.NoFurtherActionRequired);
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block restores the cursor on every path, including errors.
                if (this != null)
                    this.Cursor = Cursors.Default;
            }
        }

        private void lblDiagnostics_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Each line ends with an HTML line break because the text is passed to Browser for
            // display.
            StringBuilder memoryInformation = new StringBuilder();
            Process p = Process.GetCurrentProcess();
            memoryInformation.AppendLine("Non-Paged Memory: " + p.NonpagedSystemMemorySize64 + "<br />");
            memoryInformation.AppendLine("Paged Memory: " + p.PagedMemorySize64 + "<br />");
            memoryInformation.AppendLine("Paged System Memory: " + p.PagedSystemMemorySize64 + "<br />");
            memoryInformation.AppendLine("Peak Paged Memory: " + p.PeakPagedMemorySize64 + "<br />");
            memoryInformation.AppendLine("Virtual Memory: " + p.VirtualMemorySize64 + "<br />");
            memoryInformation.AppendLine("Peak Virtual Memory: " + p.PeakVirtualMemorySize64 + "<br />");
            memoryInformation.AppendLine("Private Memory: " + p.PrivateMemorySize64 + "<br />");
            memoryInformation.AppendLine("Physical Memory: " + p.WorkingSet64 + "<br />");
            memoryInformation.AppendLine("Peak Physical Memory: " + p.PeakWorkingSet64 + "<br />");
            // Passing false reads the GC's current estimate without forcing a collection first.
            memoryInformation.AppendLine("Total Reported by GC: " + GC.GetTotalMemory(false) + "<br />");
            // Mono on Linux cannot read the working set limit; the line is then left out.
            try { memoryInformation.AppendLine("Max Physical Allowed: " + p.MaxWorkingSet + "<br />"); } catch (System.ComponentModel.Win32Exception) { }
            Browser b = new Browser(memoryInformation.ToString());
            b.Show();
        }

        /// <summary>
        /// Runs on each radio change, including when loading sets a radio, and twice per switch
        /// because one radio unchecks and the other checks. IsEvery is written to settings at once,
        /// before Apply. The saved frequency and count are reloaded, replacing unsaved edits to
        /// them.
        /// </summary>
        private void toggleOptions()
        {
            TalmeRia.Settings.ScheduleOptions options = JobControl.Settings.Schedule;
            options.IsEvery = optEvery.Checked;
            JobControl.Settings.Schedule = options;

            // Enabling the days also reloads their checked state from settings; disabling keeps
            // the current checks.
            setDays(!optEvery.Checked);
            frequency.Enabled = optEvery.Checked;
            frequencyCount.Enabled = optEvery.Checked;

            // Text is set before the count so FrequencyChanged can adjust the range first: a saved
            // 40 Weeks fits only once Maximum becomes 52 instead of the designer's 31.
            frequency.Text = JobControl.Settings.Schedule.Frequency;
            frequencyCount.Value = (decimal) JobControl.Settings.Schedule.FrequencyCount;
        }

        private void optEvery_CheckedChanged(object sender, EventArgs e)
        {
            toggleOptions();
        }

        private void optDaily_CheckedChanged(object sender, EventArgs e)
        {
            toggleOptions();
        }

        private void lnkFixInteractive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Button2 (No) is the default, so pressing Enter does not resubscribe by accident.
            DialogResult result = MessageBox.Show("Are you sure you want to fix interactive mode?  This will require you to close and re-open QuickBooks.", "TalmeRia Address Quality Integrator", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                // The boolean result picks between the error and success messages; both say a
                // QuickBooks restart is needed for the change to apply.
                bool output = Monitor.GetInstance().ResubscribeEvents();
                if (!output)
                {
                    MessageBox.Show("An error occured while resubscribing interactive events with QuickBooks.  Please contact TalmeRia if this problem persists.", "TalmeRia Address Quality Integrator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Interactive events have been re-initialized and will begin to work when you re-start QuickBooks.", "TalmeRia Address Quality Integrator", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }        
    }
}
