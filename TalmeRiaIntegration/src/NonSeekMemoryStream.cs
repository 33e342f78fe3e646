/*
 * Wraps an in-memory buffer as a stream that reports it cannot seek, while each constructor passes
 * its arguments unchanged to MemoryStream.
 */
using System.IO;

namespace TalmeRia.Integration
{
	/// <summary>
	/// Summary description for NonSeekMemoryStream.
	/// </summary>
	internal class NonSeekMemoryStream : MemoryStream
	{
		public NonSeekMemoryStream()
		{
		}

		public NonSeekMemoryStream(byte[] buffer) : base(buffer)
		{
		}

		public NonSeekMemoryStream(int capacity) : base(capacity)
		{
		}

		public NonSeekMemoryStream(byte[] buffer, bool writable) : base(buffer, writable)
		{
		}

		public NonSeekMemoryStream(byte[] buffer, int index, int count) : base(buffer, index, count)
		{
		}

		public NonSeekMemoryStream(byte[] buffer, int index, int count, bool writable) : base(buffer, index, count, writable)
		{
		}

		public NonSeekMemoryStream(byte[] buffer, int index, int count, bool writable, bool publiclyVisible) : base(buffer, index, count, writable, publiclyVisible)
		{
		}

		public override bool CanSeek
		{
			get
			{
				// Seek and Position are not overridden and still work, so only callers that check
				// CanSeek treat the stream as forward-only.
				return false;
			}
		}
	}
}
