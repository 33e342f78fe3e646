using System.IO;
using System.Text;

namespace TalmeRia.IO
{
	/// <summary>
	/// Writes comma separated rows: each Write is one field, and a row ends after the column
	/// count of fields. A field holding a comma, quote or line break is quoted, with its quotes
	/// doubled; null is an empty field.
	/// </summary>
	public class CsvWriter : TextWriter
	{
		private readonly StreamWriter writer;
		private readonly int columnCount;
		private int column;

		public CsvWriter(Stream stream, int columnCount)
		{
			writer = new StreamWriter(stream, new UTF8Encoding(false));
			this.columnCount = columnCount;
		}

		/// <summary>
		/// Starts the file with the header row.
		/// </summary>
		public CsvWriter(Stream stream, string[] header) : this(stream, header.Length)
		{
			foreach (string name in header)
				Write(name);
		}

		public override Encoding Encoding
		{
			get { return writer.Encoding; }
		}

		public override void Write(string value)
		{
			if (column > 0)
				writer.Write(',');
			if (value != null && value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
				value = "\"" + value.Replace("\"", "\"\"") + "\"";
			writer.Write(value);
			if (++column == columnCount)
			{
				writer.Write("\r\n");
				column = 0;
			}
		}

		public override void Write(object value)
		{
			Write(value == null ? null : value.ToString());
		}

		public override void Flush()
		{
			writer.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				writer.Dispose();
			base.Dispose(disposing);
		}
	}
}
