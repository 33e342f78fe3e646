using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace TalmeRia.Logs
{
	/// <summary>
	/// Writes log messages through System.Diagnostics.Trace, one line per message with the time and
	/// level. The Trace listeners (see LogManager) decide where the lines end up; every write holds
	/// SyncRoot, the lock LogManager holds while it swaps listeners.
	/// </summary>
	public static class Logger
	{
		private static readonly object syncRoot = new object();
		private static bool verbose = false;

		public static object SyncRoot
		{
			get { return syncRoot; }
		}

		/// <summary>
		/// When false, LogVerbose writes nothing.
		/// </summary>
		public static bool Verbose
		{
			get { return verbose; }
			set { verbose = value; }
		}

		public static void Log(string message)
		{
			Write("INFO", message);
		}

		public static void LogFine(string message)
		{
			Write("FINE", message);
		}

		public static void LogVerbose(string message)
		{
			if (verbose)
			{
				Write("VERBOSE", message);
			}
		}

		public static void LogException(Exception e)
		{
			StringWriter writer = new StringWriter();
			ExceptionToString(e, writer, "\t");
			Write("EXCEPTION", writer.ToString());
		}

		/// <summary>
		/// Logs a QuickBooks response status that was not the expected one.
		/// </summary>
		public static void LogBadStatusCode(int statusCode, string severity, string message)
		{
			Write("WARNING", "Status code: " + statusCode + " Severity: " + severity + " Message: " + message);
		}

		/// <summary>
		/// Logs the xml that toXml writes, with all details. toXml may close the writer.
		/// </summary>
		public static void WriteXml(XmlToStr toXml)
		{
			StringWriter buffer = new StringWriter();
			toXml(new XmlTextWriter(buffer), true);
			Write("XML", buffer.ToString());
		}

		/// <summary>
		/// Writes the type, message and stack trace of e and of each inner exception, each inner
		/// exception one indent deeper.
		/// </summary>
		public static void ExceptionToString(Exception e, TextWriter writer, string indent)
		{
			for (string prefix = indent; e != null; e = e.InnerException, prefix += indent)
			{
				writer.WriteLine(prefix + e.GetType().FullName + ": " + e.Message);
				writer.WriteLine(prefix + e.StackTrace);
			}
		}

		private static void Write(string level, string message)
		{
			lock (syncRoot)
			{
				Trace.WriteLine("[" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss z") + "] " + level + ": " + message);
				Trace.Flush();
			}
		}
	}
}
