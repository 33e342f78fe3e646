using System;

namespace TalmeRia.Update
{
	/// <summary>
	/// The update utility's exception class; contains no special features, just constructors.
	/// </summary>
	public class UpdateException : Exception
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
        public UpdateException() : base()
        {
        }
		/// <summary>
		/// Constuctor to set the message & invoke the base class' (Exception) constructor.
		/// </summary>
		/// <param name="message">The message to describe the exception to error logs.</param>
		public UpdateException(string message) : base(message) 
        {
        }
		/// <summary>
		/// Constructor to set the message, pass in an inner exception, & invoke the base class' (Exception) constructor.
		/// </summary>
		/// <param name="message">The message to describe the exception to error logs.</param>
		/// <param name="innerException">The exception that was thrown within the application.</param>
		public UpdateException(string message, Exception innerException) : base(message, innerException) 
        {
        }
	}
}
