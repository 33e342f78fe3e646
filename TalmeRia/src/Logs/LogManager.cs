using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using System.Text;

using TalmeRia.Properties;
using TalmeRia.Settings;
using TalmeRia.IO;
using TalmeRia.Util;
using TalmeRia.Util.Cryptography;



namespace TalmeRia.Logs
{
	/// <summary>
	/// Sends all Trace output to an encrypted log file in the working directory's logs folder,
	/// starting a new file once the byte count reaches maxLogFileSize. Every listener swap holds
	/// Logger.SyncRoot.
	/// </summary>
	public class LogManager : IDisposable
	{
		public const string logsDir = "logs";

		int maxLogFileSize = 999998;
		bool resetQueued = false;

		string currentFileName = null;

		private const string bootstrapListenerName = "bootstrap";
		private const string bootstrapLogName = "startup.log";

		private static string logHeader = null;
		private TraceListener listener;

		private bool disposed = false;

		public LogManager()
		{
			lock(Logger.SyncRoot)
			{
				string logDir = GetLogDirectory();
				string timeStamp = DateTime.Now.ToString("_yyyy.MM.dd_HH.mm.ss"); // must use _ format, because csv report files will sort after it if we use a space separator!!
				string userPk = "_" + UserSettings.Settings.UserPk;
				string logFileName = "dsintegrator" + timeStamp + userPk + ".log";

				// close trace listeners!!!!
				if (listener != null)
				{
					listener.Dispose();
					Trace.Listeners.Remove("dslog");
				}

				logFileName = logDir + @"\" + logFileName;
				byte[] fileEncKey = UserSettings.Settings.GetFileEncKey();
				var baseStream = new FileStream(logFileName, FileMode.Create);
				// StatStream sits under the encryption stream, so it counts the encrypted bytes as
				// they reach the file, not the plain text length.
				var statStream = new StatStream(baseStream, this);

				statStream.OnBytesWritten += new StatStreamEventHandler(statStream_OnBytesWritten);

				// Writes to encStream pass through statStream, so the size event fires for this
				// file's own bytes.
				var encStream = Encryption.CreateEncryptionStream(statStream, fileEncKey);
				listener = new TextWriterTraceListener(encStream);
				listener.Name = "dslog";
				Trace.Listeners.Add(listener);

				// Every new file starts with the current header so each file can be read on its
				// own.
				Trace.WriteLine(logHeader);
				Trace.Flush();

				currentFileName = logFileName;
			}
		}

		void statStream_OnBytesWritten(StatStreamEvent evt)
		{
			long bytesWritten = evt.BytesWritten;

			// The comparison is >=, so a file reaching exactly maxLogFileSize bytes is rotated.
			// Rotating closes the stream whose write raised this event, so it runs on a pool
			// thread once that write has released Logger.SyncRoot, and only once per file.
			if (bytesWritten >= maxLogFileSize && !resetQueued)
			{
				resetQueued = true;
				System.Threading.ThreadPool.QueueUserWorkItem(delegate { ResetLogs(); });
			}
		}

		~LogManager()
		{
			Dispose(false);
		}

		/// <summary>
		/// Opens a new file, then moves every other top-level .log except startup.log into
		/// logs\oldlogs. A file that cannot be moved is logged and left in place.
		/// </summary>
		public void ResetLogs()
		{
			string timeStamp = DateTime.Now.ToString("_yyyy.MM.dd_HH.mm.ss"); // must use _ format, because csv report files will sort after it if we use a space separator!!
			string userPk = "_" + UserSettings.Settings.UserPk;
			string logDir = GetLogDirectory();

			string newLogPath = logDir + @"\" + "dsintegrator" + timeStamp + userPk + ".log";

			lock (Logger.SyncRoot)
			{
				Trace.Flush();
				if(listener != null)
				{
					listener.Close(); // flushes and closes the underlying stream
					listener.Dispose(); // releases unmanaged resources
					Trace.Listeners.Remove("dslog");
				}

				byte[] fileEncKey = UserSettings.Settings.GetFileEncKey();
				// FileMode.Create overwrites an existing file with the same timestamp and user
				// name.
				var baseStream = new FileStream(newLogPath, FileMode.Create); // actually truncate the log file!
				var statStream = new StatStream(baseStream, this);
				statStream.OnBytesWritten += new StatStreamEventHandler(statStream_OnBytesWritten);

				var encStream = Encryption.CreateEncryptionStream(statStream, fileEncKey);
				listener = new TextWriterTraceListener(encStream);
				listener.Name = "dslog";
				currentFileName = newLogPath;
				resetQueued = false;

				Trace.Listeners.Add(listener);

				Trace.WriteLine(logHeader);
				Trace.Flush();
			}

			// move old logs out into oldlogs dir

			// don't worry about repetitively making the dir; it checks the dir existence first, so it just falls through if the dir exists
			var logDirInfo = new DirectoryInfo(logDir);
			string oldLogsDir = logDir + @"\oldlogs";
			if (!Directory.Exists(oldLogsDir))
				Directory.CreateDirectory(oldLogsDir);

			// GetFiles with a pattern searches only the top folder, so files already in oldlogs
			// are not matched again.
			var files = logDirInfo.GetFiles("*.log");
			foreach(var file in files)
			{
				try
				{
					// don't move the bootstrap log file!
					if (file.Name.Equals(bootstrapLogName))
						continue;

					if (file.Name != null && !file.Name.Equals(Path.GetFileName(newLogPath), StringComparison.CurrentCultureIgnoreCase)) // don't move the file just created by this method call!
						file.MoveTo(oldLogsDir + @"\" + file.Name);
				}
				catch (IOException e)
				{
					// skip this file -- it must be in use and is uncooperative
					Logger.LogException(e);
				}
			}
		}

		public static void EmailException(Exception e, string message, string daqiUsername)
		{
			EmailException(e, message, daqiUsername, UserSettings.Settings.Username);
		}
		/// <summary>
		/// Builds one body: "(user)message", the header, the timestamped exception, then details.
		/// If sending fails, the whole body goes to the log instead.
		/// </summary>
		public static void EmailException(Exception e, string message, string daqiUsername, string details)
		{
			lock (Logger.SyncRoot)
			{
				StringBuilder logData = new StringBuilder();
				// The StringWriter writes into logData, so exception text lands between the header
				// and the details.
				StringWriter textWriter = new StringWriter(logData);

				logData.Append("(");
				logData.Append(daqiUsername);
				logData.Append(")");

				logData.AppendLine(message);
				logData.AppendLine();

				logData.AppendLine(LogHeader);
				logData.AppendLine();

				if (e != null)
				{
					// The "z" specifier adds the hour offset from UTC.
					textWriter.Write("[" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss z") + "] ");
					textWriter.WriteLine("EXCEPTION");
					Logger.ExceptionToString(e, textWriter, "\t");
				}

				logData.AppendLine();

				if (details != null)
				{
					logData.AppendLine("Log Details:");
					logData.AppendLine(details);
				}

				//email the log/error report to TalmeRia
				try
				{
					// doesn't accept dns names?  probably needs FQDN.
					SmtpClient smtpClient = new SmtpClient(Properties.Settings.Default.SmtpHost);
					smtpClient.UseDefaultCredentials = false;
					NetworkCredential basicAuthenticationInfo = new NetworkCredential(Properties.Settings.Default.SmtpUserName, Properties.Settings.Default.SmtpPassword);
					smtpClient.Credentials = basicAuthenticationInfo;

					string subject = "DAQI ERROR: (" + daqiUsername + ")" + message;
					smtpClient.Send("daqi-user@mailer.example", "daqi-reports@mailer.example", subject, logData.ToString());
					smtpClient.Dispose();
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
					Logger.Log("Failed to send error report: " + logData.ToString());
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The work runs only once. SuppressFinalize keeps the finalizer from repeating it after an
		/// explicit Dispose.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				// Suppress finalization.
				GC.SuppressFinalize(this);

				if(listener != null)
				{
					try
					{
						// flush, close, and dispose underlying writer+stream!
						listener.Flush();
						listener.Close();
						listener.Dispose();
					}
					catch (Exception e)
					{
						// nothing to do about this -- maybe the dispose already got called?
					}
				}
			}
			this.disposed = true;
		}

		public static string GetLogDirectory()
		{
			// The path depends on the process working directory, not the executable's folder.
			string currentDir = Directory.GetCurrentDirectory();
			string logDir = currentDir + @"\" + logsDir;

			if (!Directory.Exists(logDir))
				Directory.CreateDirectory(logDir);

			return logDir;
		}

		public static string LogHeader
		{
			get
			{
				string logHeaderCopy;
				// Guarded by Logger.SyncRoot, the same lock held while the header is written into
				// each new log.
				lock(Logger.SyncRoot)
				{
					logHeaderCopy = logHeader;
				}
				return logHeaderCopy;
			}
			set
			{
				lock (Logger.SyncRoot)
				{
					logHeader = value;
				}
			}
		}

		public static void AddBootstrapLog()
		{
			TraceListener bootstrapListener = null;
			lock (Logger.SyncRoot)
			{
				Trace.Flush();

				string logDir = GetLogDirectory();
				string logFileName = logDir + @"\" + bootstrapLogName;
				// FileMode.Append keeps earlier startup entries. The listener stays registered
				// until RemoveBootstrapLog.
				bootstrapListener = new TextWriterTraceListener(new FileStream(logFileName, FileMode.Append), bootstrapListenerName);

				// add new bootstrap logger
				Trace.Listeners.Add(bootstrapListener);
			}
		}
		public static void RemoveBootstrapLog()
		{
			// dispose of the bootstrap logger after logging the startup details
			lock (Logger.SyncRoot)
			{
				// The lookup is by name, so this does nothing when AddBootstrapLog has not run.
				TraceListener bootstrapListener = Trace.Listeners[bootstrapListenerName];

				if (bootstrapListener != null)
				{
					Trace.Flush();
					try
					{
						bootstrapListener.Close();
						bootstrapListener.Dispose();
					}
					catch (Exception e)
					{
					}

					Trace.Listeners.Remove(bootstrapListenerName);
				}
			}
		}
	}
}
