using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalmeRia.IO
{
	/// <summary>
	/// Reads comma separated records, as CsvWriter writes them: a quoted field may hold commas,
	/// doubled quotes and line breaks. The first record is the header.
	/// </summary>
	public class CsvReader
	{
		private readonly TextReader reader;
		private string[] keys;
		private int records;

		public CsvReader(Stream stream)
		{
			reader = new StreamReader(stream);
		}

		/// <summary>
		/// The number of records after the header. Reads the rest of the stream.
		/// </summary>
		public int Count
		{
			get
			{
				while (GetNextRecord() != null)
				{
				}
				return records > 0 ? records - 1 : 0;
			}
		}

		/// <summary>
		/// The names GetRecordAsMap uses, in column order.
		/// </summary>
		public void SetKeys(string[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// The next record keyed by SetKeys' names; null at the end. Columns beyond the keys are
		/// dropped and missing ones are absent.
		/// </summary>
		public Hashtable GetRecordAsMap()
		{
			string[] record = GetNextRecord();
			if (record == null)
				return null;
			Hashtable map = new Hashtable();
			for (int i = 0; i < record.Length && i < keys.Length; i++)
				map[keys[i]] = record[i];
			return map;
		}

		/// <summary>
		/// The next record's fields; null at the end of the stream.
		/// </summary>
		public string[] GetNextRecord()
		{
			int c = reader.Read();
			if (c == -1)
				return null;
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (; c != -1; c = reader.Read())
			{
				if (quoted)
				{
					if (c != '"')
						field.Append((char)c);
					else if (reader.Peek() == '"')
						field.Append((char)reader.Read());
					else
						quoted = false;
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					fields.Add(field.ToString());
					field.Length = 0;
				}
				else if (c == '\n')
					break;
				else if (c == '\r')
				{
					if (reader.Peek() == '\n')
						reader.Read();
					break;
				}
				else
					field.Append((char)c);
			}
			fields.Add(field.ToString());
			records++;
			return fields.ToArray();
		}
	}
}
