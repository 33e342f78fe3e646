/*
 * Exposes the CompressionLevel value from the application's Properties.Settings as a static
 * read-only property.
 */
using TalmeRia.Qbfc5;
using System.Windows.Forms;
using TalmeRia.Exceptions;
using TalmeRia.Logs;
using TalmeRia.Core;
using TalmeRia.Jobs;
using TalmeRia.Update;
using ICSharpCode.SharpZipLib.Zip;

namespace TalmeRia.Settings
{
	public class Configuration
	{

		public static int CompressionLevel
		{
			get { return Properties.Settings.Default.CompressionLevel; }
		}
	}
}
