namespace TalmeRia.Integration.Example
{
	using System;
	using System.IO;
	using System.IO.Compression;

	/// Logs on, uploads a CSV file of addresses as a new list, asks for its export, prints the
	/// list's statistics and the corrected addresses.
	///
	/// Usage: Example host[:port] user password file.csv [customerPK storePK companyPK]
	/// The keys default to those the replacement service in stubs/TalmeRiaServer gives its user.
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 4)
			{
				Console.Error.WriteLine("Usage: Example host[:port] user password file.csv [customerPK storePK companyPK]");
				return 2;
			}
			string user = args[1];
			string password = args[2];
			string csv = args[3];
			long customer = args.Length > 4 ? long.Parse(args[4]) : 3;
			long store = args.Length > 5 ? long.Parse(args[5]) : 2;
			long company = args.Length > 6 ? long.Parse(args[6]) : 1;

			TalmeRiaProxy proxy = new TalmeRiaProxy();
			proxy.Host = args[0];
			proxy.SetLogOn(user, password, customer, store, company);

			// The service takes uploads as a zip holding the CSV file.
			string zip = Path.Combine(Path.GetTempPath(), Path.GetFileName(csv) + ".zip");
			using (ZipArchive archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
			using (Stream entry = archive.CreateEntry(Path.GetFileName(csv)).Open())
			using (Stream input = File.OpenRead(csv))
			{
				input.CopyTo(entry);
			}
			long listPK = proxy.UploadFile(zip, null, user, password, customer, store, company, 82207);
			Console.WriteLine("Created list " + listPK);

			proxy.ExportList(user, password, customer, store, company, listPK);
			Statistics stats = proxy.GetStatistics(user, password, customer, store, company, listPK);
			Console.WriteLine("Status: " + stats.Status);
			Console.WriteLine("Submitted " + stats.Submitted + ", processed " + stats.Processed + ", DPV confirmed " + stats.Good
				+ ", accuracy " + stats.Accuracy + "%, corrected " + stats.Corrected);

			string result = Path.Combine(Path.GetTempPath(), "list-" + listPK + ".zip");
			proxy.DownloadFileNow(user, password, customer, store, company, listPK, result);
			using (ZipArchive archive = new ZipArchive(File.OpenRead(result)))
			using (StreamReader reader = new StreamReader(archive.GetEntry("export-response.txt").Open()))
			{
				Console.WriteLine(reader.ReadToEnd());
			}
			return 0;
		}
	}
}
