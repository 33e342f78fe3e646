using System;
using TalmeRia.Core;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Exports the chosen side of conflicts. Placeholder: the behaviour comes with issue 10.
	/// </summary>
	public class ConflictExporter : AbstractExporter
	{
		public ConflictExporter(Conflict[] conflicts, bool isAccepted) { throw new NotImplementedException(); }

		public override int Read(BasicAddress[] addresses, int offset, int length) { throw new NotImplementedException(); }

		public override int Count { get { throw new NotImplementedException(); } }

		public override void Cancel() { throw new NotImplementedException(); }

		public override bool IsDisposed { get { throw new NotImplementedException(); } }

		public override void Dispose() { throw new NotImplementedException(); }
	}
}
