using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml;
using TalmeRia.AddressLists;
using TalmeRia.Gui;
using TalmeRia.Jobs;
using TalmeRia.Logs;
using TalmeRia.Settings;
using TalmeRia.Update;
using TalmeRia.Validation;

namespace TalmeRia.Core {
	/// <summary>
	/// The hidden main form: owns the tray icon and its menu, starts the program and ends it.
	/// </summary>
	public class Monitor : Form {

		private static Monitor instance;
		private static ResourceManager resourceManager;
		private NotifyIcon notify;
		private JobControl jobControl;
		private LogManager logManager;
		private Timer scheduler;
		private System.Threading.Thread listener;
		private volatile bool listening;

		public Monitor() {
			instance = this;
			Icon = Properties.Resources.talmeriaGreen;
			ShowInTaskbar = false;
			notify = new NotifyIcon();
			notify.Icon = Icon;
			notify.Text = Properties.Resources.DAQI_Title;
			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add("Synchronize Now", new EventHandler(SynchronizeNowClick));
			menu.MenuItems.Add("Preferences", delegate { new Preferences().Show(); });
			menu.MenuItems.Add("List Status", delegate { new ListStatus().Show(); });
			menu.MenuItems.Add("-");
			menu.MenuItems.Add("Exit", delegate { Quit(); });
			notify.ContextMenu = menu;
			notify.Visible = true;
			Notifier.Handler = new ShowMessage(ShowBalloon);
			CreateHandle();
			// Loads the hidden form as showing it would. Mono fires no UI-thread timer before the main form is loaded, and
			// Application.Exit closes the loaded forms in order: this one first, which ends the program even while a running
			// progress form refuses to close.
			OnCreateControl();
			// Mono keeps what a BeginInvoke'd call throws for an EndInvoke; .NET hands it to
			// Application.ThreadException, which Program handles.
			BeginInvoke(new MethodInvoker(delegate { try { Startup(); } catch (Exception e) { Application.OnThreadException(e); } }));
		}

		/// <summary>
		/// Keeps the form itself hidden; only the tray icon shows.
		/// </summary>
		protected override void SetVisibleCore(bool value) {
			base.SetVisibleCore(false);
		}

		private void Startup() {
			LogManager.AddBootstrapLog();
			if (!UpdateMigration.MoveRegKeys())
				return;
			UserSettings settings = UserSettings.GetInstance();
			Validator.evtRequestValidation = new RequestValidation(RequestValidation);
			while (settings.Username == Utils.StringEmptyOrNull || settings.Password == Utils.StringEmptyOrNull || logManager == null) {
				if (settings.Username != Utils.StringEmptyOrNull && settings.Password != Utils.StringEmptyOrNull) {
					try {
						// The first server call: it fetches the key the logs are encrypted with and the
						// user's pk, which LogManager reads for the log's name before it asks for the key.
						settings.GetFileEncKey();
						logManager = new LogManager();
						break;
					} catch (SoapException e) {
						if (e.Code != new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
							throw;
					}
				}
				if (!RequestValidation()) {
					Quit();
					return;
				}
			}
			LogManager.RemoveBootstrapLog();
			settings.LoadConflictReports();
			jobControl = new JobControl(notify);
			AutoUpdater.Commit();
			new AutoUpdater(settings.CurrentVersion, Properties.Settings.Default.UpdateManifest);
			jobControl.StopRunJobs += new MethodInvoker(PruneLogs);
			scheduler = new Timer();
			scheduler.Interval = 60000;
			scheduler.Tick += new EventHandler(SchedulerTick);
			scheduler.Start();
			listening = true;
			listener = new System.Threading.Thread(new System.Threading.ThreadStart(Listen));
			listener.IsBackground = true;
			listener.Start();
		}

		/// <summary>
		/// Hands each QuickBooks event that EventMonitor sends on its channel to the interactive check, until Quit.
		/// </summary>
		private void Listen() {
			ThreadMessaging.ProcessChannel channel = new ThreadMessaging.ProcessChannel(1, "LANRIDOR.QB.Desktop", 2048);
			TalmeRia.Integration.InteractiveHandler handler = new TalmeRia.Integration.InteractiveHandler();
			while (listening) {
				string xml = channel.Receive(TimeSpan.FromSeconds(1));
				if (xml != null)
					handler.InvokeEvent(xml);
			}
		}

		private void SynchronizeNowClick(object sender, EventArgs e) {
			if (JobControl.State != SynchState.Dead)
				return;
			QueueJobs(null);
			jobControl.RunJobs(false);
		}

		/// <summary>
		/// Queues a job for every list to sync of the given company file, or of every company file when null.
		/// </summary>
		private void QueueJobs(string companyFile) {
			foreach (CompanySettings company in UserSettings.Settings.Companies.Values) {
				if (companyFile != null && string.Compare(company.CompanyFile, companyFile, true) != 0)
					continue;
				foreach (AddressListSettings list in company.Lists.Values) {
					if (list.ExcludeFromSync)
						continue;
					// UploadCount bounds the uploads of a list within one run (UpdateJob, GetUpdateJob).
					list.UploadCount = 0;
					Job job = QBAddressList.GetJob(list, company);
					if (job != null)
						jobControl.AddJob(job);
				}
			}
		}

		/// <summary>
		/// Closes the sync window of a scheduled run that goes past its stop time, and starts a scheduled run when one
		/// is due: of every company file with multi-company sync, else of the one open in QuickBooks.
		/// </summary>
		private void SchedulerTick(object sender, EventArgs e) {
			UserSettings settings = UserSettings.Settings;
			if (JobControl.State == SynchState.Synching && settings.IsAuto && DateTime.Now >= settings.WillStop)
				JobControl.State = SynchState.WindowClosed;
			if (!settings.CanAuto || JobControl.State != SynchState.Dead || !IsScheduledSyncDue(settings.Schedule, settings.StopTime, settings.LastScheduledSync, DateTime.Now))
				return;
			string companyFile = null;
			if (!settings.MultiSynch) {
				try {
					Interop.QBFC6.QBSessionManager session;
					Synchronizer.Connect("", Interop.QBFC6.ENOpenMode.omDontCare, out session, true);
					companyFile = session.GetCurrentCompanyFileName();
					Synchronizer.Close();
				} catch (Exception) {
					// No company file is open in QuickBooks: nothing to sync now.
					return;
				}
			}
			settings.LastScheduledSync = DateTime.Now;
			settings.Save();
			QueueJobs(companyFile);
			jobControl.RunJobs(true);
		}

		/// <summary>
		/// Whether a scheduled sync is due at now. The sync window opens at the schedule's time of day and closes at the
		/// stop time, the next day when that is earlier. Every n hours: n hours after the last scheduled sync; every n
		/// days, weeks or months: in the first window at least that long after the day of the last one; on weekdays:
		/// once in each window that opens on a chosen day.
		/// </summary>
		public static bool IsScheduledSyncDue(ScheduleOptions schedule, ScheduleOptions stop, DateTime last, DateTime now) {
			DateTime opened = WindowOpened(schedule, now);
			TimeSpan length = stop.Time.TimeOfDay - schedule.Time.TimeOfDay;
			if (length <= TimeSpan.Zero)
				length += TimeSpan.FromDays(1);
			if (now >= opened + length)
				return false;
			if (schedule.IsEvery && schedule.Frequency == "Hours")
				return now >= last.AddHours(schedule.FrequencyCount);
			if (last >= opened)
				return false;
			if (!schedule.IsEvery) {
				bool[] days = { schedule.SUN, schedule.MON, schedule.TUE, schedule.WED, schedule.THUR, schedule.FRI, schedule.SAT };
				return days[(int)opened.DayOfWeek];
			}
			return opened >= AddPeriod(WindowOpened(schedule, last), schedule.Frequency, schedule.FrequencyCount);
		}

		/// <summary>
		/// When the sync window that holds the given time opened: the schedule's time of day, that day or the day before.
		/// </summary>
		private static DateTime WindowOpened(ScheduleOptions schedule, DateTime time) {
			DateTime opened = time.Date + schedule.Time.TimeOfDay;
			return opened > time ? opened.AddDays(-1) : opened;
		}

		private static DateTime AddPeriod(DateTime date, string frequency, int count) {
			switch (frequency) {
				case "Hours": return date.AddHours(count);
				case "Weeks": return date.AddDays(7 * count);
				case "Months": return date.AddMonths(count);
				default: return date.AddDays(count);
			}
		}

		/// <summary>
		/// At the end of a run, deletes the old logs in logs/oldlogs older than the log pruning schedule allows.
		/// </summary>
		private void PruneLogs() {
			string oldLogs = Path.Combine(LogManager.GetLogDirectory(), "oldlogs");
			if (!Directory.Exists(oldLogs))
				return;
			ScheduleOptions prune = UserSettings.Settings.PruneLogsSchedule;
			foreach (FileInfo file in new DirectoryInfo(oldLogs).GetFiles())
				if (AddPeriod(file.LastWriteTime, prune.Frequency, prune.FrequencyCount) < DateTime.Now)
					file.Delete();
		}

		private void ShowBalloon(string title, string message, ToolTipType type) {
			if (InvokeRequired) {
				BeginInvoke(new ShowMessage(ShowBalloon), title, message, type);
				return;
			}
			ToolTipIcon icon = type == ToolTipType.Info ? ToolTipIcon.Info : type == ToolTipType.Warning ? ToolTipIcon.Warning : type == ToolTipType.None ? ToolTipIcon.None : ToolTipIcon.Error;
			notify.ShowBalloonTip(5000, title, message, icon);
		}

		public static Monitor GetInstance() {
			return instance;
		}

		public static ResourceManager ResourceManager {
			get {
				if (resourceManager == null)
					resourceManager = new ResourceManager("TalmeRia.Core.Monitor", typeof(Monitor).Assembly);
				return resourceManager;
			}
		}

		/// <summary>
		/// The full registry path of the program's machine-wide key, where the first-run flag lives.
		/// </summary>
		public static string applicationCommonAppDataRegistry {
			get {
				using (Microsoft.Win32.RegistryKey key = Application.CommonAppDataRegistry)
					return key.Name;
			}
		}

		public NotifyIcon Notify {
			get { return notify; }
		}

		public LogManager LogManager {
			get { return logManager; }
			set { logManager = value; }
		}

		public JobControl JobControl {
			get { return jobControl; }
		}

		/// <summary>
		/// The command line the program was started with, less the program itself.
		/// </summary>
		public string ArgList {
			get { return String.Join(" ", Environment.GetCommandLineArgs(), 1, Environment.GetCommandLineArgs().Length - 1); }
		}

		/// <summary>
		/// Sets the tray tooltip; Windows refuses texts over 63 characters.
		/// </summary>
		public void SetNotify(string text) {
			if (InvokeRequired) {
				BeginInvoke(new Action<string>(SetNotify), text);
				return;
			}
			notify.Text = text.Length > 63 ? text.Substring(0, 63) : text;
		}

		public void SetNotifyIcon(Icon icon) {
			if (InvokeRequired) {
				BeginInvoke(new Action<Icon>(SetNotifyIcon), icon);
				return;
			}
			notify.Icon = icon;
		}

		/// <summary>
		/// Asks for the user name and password on the UI thread; false when the user declines.
		/// </summary>
		public static bool RequestValidation() {
			if (instance != null && instance.InvokeRequired)
				return (bool)instance.Invoke(new RequestValidation(RequestValidation));
			using (LoginForm login = new LoginForm(new LoginMethod(UserSettings.Settings.UncheckedLogin)))
				return login.ShowDialog() == DialogResult.OK;
		}

		public static void ShowUnauthorizedMessage() {
			MessageBox.Show("You do not have the access rights needed to set up " + Properties.Resources.DAQI_Title + ". Please ask your administrator.",
				Properties.Resources.DAQI_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Registers again the subscription that has QuickBooks call EventMonitor when a name or a transaction the
		/// interactive check handles is added or modified; false when that fails.
		/// </summary>
		public bool ResubscribeEvents() {
			try {
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Intuit\\QuickBooks\\DataEventSubscriptions"))
					key.SetValue("EventMonitor.EventMonitor", "Customer Vendor Employee OtherName Invoice SalesReceipt Estimate SalesOrder CreditMemo Bill");
				return true;
			} catch (Exception e) {
				Logger.LogException(e);
				return false;
			}
		}

		/// <summary>
		/// Ends the run, closes QuickBooks and the logs, and leaves the message loop.
		/// </summary>
		public void Quit() {
			if (InvokeRequired) {
				BeginInvoke(new MethodInvoker(Quit));
				return;
			}
			if (jobControl != null)
				jobControl.Exit();
			if (scheduler != null)
				scheduler.Stop();
			listening = false;
			if (listener != null)
				listener.Join();
			Synchronizer.Cleanup();
			notify.Visible = false;
			if (logManager != null)
				logManager.Dispose();
			Application.Exit();
		}

		/// <summary>
		/// Starts the program again with the given arguments and ends this copy.
		/// </summary>
		public void RestartDaqi(string args) {
			// Program.Main exits while another copy runs, so the new copy starts as this process ends.
			AppDomain.CurrentDomain.ProcessExit += delegate { Process.Start(Application.ExecutablePath, args); };
			Quit();
		}
	}
}
