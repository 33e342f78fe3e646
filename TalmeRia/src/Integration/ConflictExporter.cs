using System;
using TalmeRia.Core;
using TalmeRia.Exceptions;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Exports the chosen side of conflicts: for accepted ones the TalmeRia record, marked to be
	/// written over the record changed in QuickBooks; for rejected ones the QuickBooks record, to be
	/// uploaded back to TalmeRia.
	/// </summary>
	public class ConflictExporter : AbstractExporter
	{
		private Conflict[] conflicts;
		private bool isAccepted;
		private int position;
		private bool cancelRequested;
		private bool disposed;

		public ConflictExporter(Conflict[] conflicts, bool isAccepted)
		{
			this.conflicts = conflicts;
			this.isAccepted = isAccepted;
		}

		public override int Read(BasicAddress[] addresses, int offset, int length)
		{
			if (length > addresses.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			if (offset >= addresses.Length)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			int numRead = 0;
			for (int i = offset; i < offset + length && position < conflicts.Length; i++)
			{
				if (cancelRequested)
				{
					throw new CancelException();
				}
				Conflict conflict = conflicts[position++];
				if (isAccepted)
				{
					// The stored edit sequence is stale by definition; the marker lets QBImporter
					// write the record anyway.
					conflict.Output.TempDevField = "OVERRIDE";
					addresses[i] = conflict.Output;
				}
				else
				{
					addresses[i] = conflict.Current;
				}
				numRead++;
			}
			return numRead;
		}

		public override int Count
		{
			get { return conflicts.Length; }
		}

		public override void Cancel()
		{
			cancelRequested = true;
		}

		public override bool IsDisposed
		{
			get { return disposed; }
		}

		public override void Dispose()
		{
			disposed = true;
		}
	}
}
