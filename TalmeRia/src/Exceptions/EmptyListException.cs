using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// Thrown when a list file from TalmeRia holds no addresses.
	/// </summary>
	[Serializable()]
	public class EmptyListException : System.Exception
	{
		public EmptyListException(string message) : base(message)
		{
		}

		public EmptyListException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
