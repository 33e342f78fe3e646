using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// QBConnectionException is thrown when the connection process does not succeed
	/// </summary>
	[Serializable()]
	public class QBConnectionException : System.Exception
	{		
		public QBConnectionException() 
		{ 
		}

		public QBConnectionException(string message) : base(message) 
		{ 
		}

		public QBConnectionException(string message, Exception inner) : base(message, inner) 
		{ 
		}
	}

	/// <summary>
	/// QBAccessDeniedException is thrown when the user disallows the connection to QB
	/// </summary>
	[Serializable()]
	public class QBAccessDeniedException : QBConnectionException
	{		
		/// <summary>
		/// Derives from QBConnectionException, so a handler for the base type also catches a denied
		/// connection; catch this type first to tell them apart.
		/// </summary>
		public QBAccessDeniedException() 
		{ 
		}

		public QBAccessDeniedException(string message) : base(message) 
		{ 
		}

		public QBAccessDeniedException(string message, Exception inner) : base(message,inner) 
		{ 
		}
	}
}
