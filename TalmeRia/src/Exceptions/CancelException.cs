using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// Ends a run. Without a message it is the user's own cancel; a message gives the reason the
	/// run had to stop.
	/// </summary>
	[Serializable()]
	public class CancelException : System.Exception
	{
		public CancelException() : base("")
		{
		}

		public CancelException(string message) : base(message)
		{
		}

		public CancelException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
