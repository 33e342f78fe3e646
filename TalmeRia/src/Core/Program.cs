/*
 * Starts the application: returns at once if another copy seems to be running, points the working
 * directory at the common application data folder, caps the working set, builds a log header,
 * hooks exception handlers and runs the Monitor form. UI-thread exceptions are logged, emailed and
 * offered to the user as Abort/Retry/Ignore, where Abort cleans up background workers and exits;
 * other unhandled exceptions are logged, emailed and always end in cleanup and exit.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using TalmeRia.Logs;
using TalmeRia.Resources;
using TalmeRia.Settings;
using TalmeRia.Webservices;
using TalmeRia.Update;

namespace TalmeRia.Core {
	static class Program {

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {

			try {
				// GetProcessesByName counts this process too when it runs under that name, hence
				// the test for more than one rather than any.
				Process[] processes = Process.GetProcessesByName("TalmeRia Address Quality Integrator");
				if (processes != null && processes.Length > 1)
					return;

				string root = AppDomain.CurrentDomain.BaseDirectory;
				string common = Application.CommonAppDataPath;
				Directory.SetCurrentDirectory(common);
				Process currentProcess = Process.GetCurrentProcess();
				// The working set limit is given in bytes; Mono on Linux cannot set one.
				try { currentProcess.MaxWorkingSet = new IntPtr(50000000); } catch(System.ComponentModel.Win32Exception) { }

				string logHeader = "";
				logHeader += Environment.OSVersion.VersionString + Environment.NewLine;
				logHeader += Environment.UserName + "@" + Environment.MachineName + Environment.NewLine;

				Assembly me = Assembly.GetExecutingAssembly();
				if(me != null) {
					logHeader += me.FullName + Environment.NewLine;
				}
				Assembly webService = Assembly.GetAssembly(typeof(ServicesProxy));
				if(webService != null) {
					logHeader += webService.FullName + Environment.NewLine;
				}
				Assembly logger = Assembly.GetAssembly(typeof(Logger));
				if(logger != null) {
					logHeader += logger.FullName + Environment.NewLine;
				}

				// The header holds the OS version, user@machine and the full names of this, the
				// web-service and the logging assemblies, one per line.
				LogManager.LogHeader = logHeader;

				Trace.AutoFlush = true;
				ThreadExceptionEventHandler ExceptionHandler = new ThreadExceptionEventHandler(Application_ThreadException);
				try {

					AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
					Application.ThreadException += ExceptionHandler;
					// CatchException sends UI-thread exceptions to Application_ThreadException;
					// this mode has to be set before any window is created, so it precedes
					// Application.Run.
					Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);

					Application.Run(new Monitor());
				} finally {
					// Unhooks the UI handler once the message loop ends, whether normally or by an
					// exception.
					Application.ThreadException -= ExceptionHandler;
				}
			} catch(Exception ex) {
				// Startup failures and anything escaping Application.Run land here: the message is
				// shown to the user, then logged and emailed with an empty username before exit.
				MessageBox.Show(ex.Message, Errors.UnexpectedDaqiError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Logger.LogException(ex);
				LogManager.EmailException(ex, Errors.FatalCrashReachedExitPoint, string.Empty);
				Application.Exit();
			}

		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
			try {
				Exception exception = (Exception)e.ExceptionObject;
				Logger.LogException(exception);

				string username = "";
				if(UserSettings.Settings != null) {
					username = UserSettings.Settings.Username;
				}

				LogManager.EmailException(exception, Errors.UncaughtDaqiNonUIException, username);
			} catch(Exception ex) {
				Logger.LogException(ex);
				throw;
			} finally {
				// Runs whether logging or emailing succeeded or threw, so a non-UI exception
				// always ends the application.
				Synchronizer.Cleanup(); //Cleanup bg workers
				Application.Exit();
			}
		}

		/// <summary>
		/// Logs and reports an unhandled UI thread exception and displays a message about it to the end user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) {

			try {
				Logger.LogException(e.Exception);

				string username = "";
				if(UserSettings.Settings != null) {
					username = UserSettings.Settings.Username;
				}

				try {
					LogManager.EmailException(e.Exception, Errors.UncaughtDaqiUIException, username);
				} catch(Exception ex) {
					Logger.LogException(ex);
					throw;
				}

				// Only Abort ends the application; Retry and Ignore return to the message loop. A
				// failed email is logged by the inner catch and again by the outer one before it
				// rethrows.
				if(DialogResult.Abort == ShowThreadExceptionDialog(Errors.UnexpectedDaqiError, e.Exception)) {
					Synchronizer.Cleanup(); //Cleanup bg workers
					Application.Exit();
				}
			} catch(Exception ex) {
				Logger.LogException(ex);
				throw;
			}
		}

		/// <summary>
		/// Creates the error message and displays it to the end user.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private static DialogResult ShowThreadExceptionDialog(string title, Exception e) {
			string message = string.Format("{0}  {1}", Errors.FatalError, Errors.NoFurtherActionRequired);
			return MessageBox.Show(message, title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
		}
	}
}
