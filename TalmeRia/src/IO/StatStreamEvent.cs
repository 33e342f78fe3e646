namespace TalmeRia.IO
{
	/// <summary>
	/// Raised by a StatStream after each write.
	/// </summary>
	public class StatStreamEvent
	{
		private readonly object owner;
		private readonly long bytesWritten;

		public StatStreamEvent(object owner, long bytesWritten)
		{
			this.owner = owner;
			this.bytesWritten = bytesWritten;
		}

		/// <summary>
		/// The object the stream was made for.
		/// </summary>
		public object Owner
		{
			get { return owner; }
		}

		/// <summary>
		/// All bytes written through the stream so far.
		/// </summary>
		public long BytesWritten
		{
			get { return bytesWritten; }
		}
	}
}
