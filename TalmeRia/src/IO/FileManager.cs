using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace TalmeRia.IO
{
	/// <summary>
	/// File helpers: zipping, checksums and stream copies.
	/// </summary>
	public static class FileManager
	{
		/// <summary>
		/// Writes a zip at zipPath holding the one file sourcePath, under its file name.
		/// </summary>
		public static void ZipFile(string sourcePath, string zipPath)
		{
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipPath)))
			using (Stream source = File.OpenRead(sourcePath))
			{
				zip.PutNextEntry(new ZipEntry(Path.GetFileName(sourcePath)));
				CopyStreams(source, zip);
				zip.CloseEntry();
			}
		}

		/// <summary>
		/// The CRC-32 of the file's contents.
		/// </summary>
		public static long Checksum(string path)
		{
			Crc32 crc = new Crc32();
			byte[] buffer = new byte[4096];
			using (Stream file = File.OpenRead(path))
			{
				int count;
				while ((count = file.Read(buffer, 0, buffer.Length)) > 0)
					crc.Update(new System.ArraySegment<byte>(buffer, 0, count));
			}
			return crc.Value;
		}

		/// <summary>
		/// Copies the rest of from into to; neither stream is closed.
		/// </summary>
		public static void CopyStreams(Stream from, Stream to)
		{
			from.CopyTo(to);
			to.Flush();
		}
	}
}
