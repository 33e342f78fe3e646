/*
 * Groups a company file path, its list and company settings, an error count and a done flag.
 * ToString lists, one per line, the base text, the company file, ListPk and UploadCount (only when
 * ListSettings is set), and errorCount.
 */
using System.Text;

using TalmeRia.Settings;

namespace TalmeRia.Core {
	/// <summary>
	/// ListCredential is used by our backgroundworkers tuples
	/// </summary>
	public class ListCredential {
		public string CompanyFile;
		public AddressListSettings ListSettings;
		public CompanySettings Settings;
		public int errorCount;
		public bool done;

		public override string ToString() {

			StringBuilder builder = new StringBuilder();
			builder.AppendLine(base.ToString());
			builder.AppendLine("Company File: " + CompanyFile);
			if(ListSettings != null) {
				builder.AppendLine("PK: " + ListSettings.ListPk);
				builder.AppendLine("Upload Count: " + ListSettings.UploadCount);
			}
			builder.AppendLine("ErrCount:" + errorCount);
			return builder.ToString();
		}

	}
}
