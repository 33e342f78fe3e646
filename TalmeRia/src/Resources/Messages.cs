/*
 * Exposes localized message strings as static properties, each read through Monitor's
 * ResourceManager in the current UI culture on every access, so a culture change applies on the
 * next read.
 */
using System.Text;
using System.Resources;
using System.Globalization;

namespace TalmeRia.Resources {
	internal class Messages {

		/// <summary>
		/// Property names differ from their keys; this one, for example, reads
		/// "autoUpdaterExceptionMessage". A missing key yields null.
		/// </summary>
		public static string AutoUpdaterError	{
			get { return global::TalmeRia.Core.Monitor.ResourceManager.GetString("autoUpdaterExceptionMessage", global::System.Globalization.CultureInfo.CurrentUICulture); }
		}

		public static string MethodNotImplemented {
            get { return global::TalmeRia.Core.Monitor.ResourceManager.GetString("methodNotImplementedMessage", global::System.Globalization.CultureInfo.CurrentUICulture); }
        }

		public static string ChangesNeedIncremental {
            get { return global::TalmeRia.Core.Monitor.ResourceManager.GetString("ChangesNeedIncremental", global::System.Globalization.CultureInfo.CurrentUICulture); }
        }

		public static string WarnMayLoseWork
		{
			get { return global::TalmeRia.Core.Monitor.ResourceManager.GetString("WarnMayLoseWork", global::System.Globalization.CultureInfo.CurrentUICulture); }
		}
	}
}
