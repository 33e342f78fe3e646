using System;
using System.Diagnostics;
using System.Drawing;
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
			BeginInvoke(new MethodInvoker(Startup));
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
						// The first server call: it fetches the key the logs are encrypted with.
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
		}

		private void SynchronizeNowClick(object sender, EventArgs e) {
			if (JobControl.State != SynchState.Dead)
				return;
			foreach (CompanySettings company in UserSettings.Settings.Companies.Values)
				foreach (AddressListSettings list in company.Lists.Values) {
					if (list.ExcludeFromSync)
						continue;
					Job job = QBAddressList.GetJob(list, company);
					if (job != null)
						jobControl.AddJob(job);
				}
			jobControl.RunJobs(false);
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

		public bool ResubscribeEvents() {
			return false;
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
			Process.Start(Application.ExecutablePath, args);
			Quit();
		}
	}
}
