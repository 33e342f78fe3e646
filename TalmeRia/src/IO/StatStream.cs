using System.IO;

namespace TalmeRia.IO
{
	/// <summary>
	/// Passes everything to the inner stream and counts the bytes written. Closing it closes the
	/// inner stream.
	/// </summary>
	public class StatStream : Stream
	{
		private readonly Stream inner;
		private readonly object owner;
		private long bytesWritten;

		public event StatStreamEventHandler OnBytesWritten;

		public StatStream(Stream inner) : this(inner, null)
		{
		}

		public StatStream(Stream inner, object owner)
		{
			this.inner = inner;
			this.owner = owner;
		}

		public long BytesWritten
		{
			get { return bytesWritten; }
		}

		/// <summary>
		/// The bytes reach the inner stream before OnBytesWritten is raised with the new total.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			inner.Write(buffer, offset, count);
			bytesWritten += count;
			if (OnBytesWritten != null)
				OnBytesWritten(new StatStreamEvent(owner, bytesWritten));
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return inner.Read(buffer, offset, count);
		}

		public override void Flush()
		{
			inner.Flush();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return inner.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			inner.SetLength(value);
		}

		public override bool CanRead
		{
			get { return inner.CanRead; }
		}

		/// <summary>
		/// Not seekable, so writers such as a zip stream write straight through and the count is
		/// the number of bytes a copy of the same data would have.
		/// </summary>
		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return inner.CanWrite; }
		}

		public override long Length
		{
			get { return inner.Length; }
		}

		public override long Position
		{
			get { return inner.Position; }
			set { inner.Position = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
