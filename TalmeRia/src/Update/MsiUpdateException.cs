/*
 * Carries an unsigned installer error code with an update failure, exposing it through ErrorCode
 * and also storing it in the exception's Data under MsiUpdateException.ErrorCode.
 */
using System;

namespace TalmeRia.Update
{
	public class MsiUpdateException : UpdateException
	{
		private uint errorCode;

		public MsiUpdateException(uint errorCode) : this(errorCode, null, null) { }
		public MsiUpdateException(uint errorCode, string message) : this(errorCode, message, null) { }
		public MsiUpdateException(uint errorCode, string message, Exception innerException) : base(message, innerException)
		{
			this.errorCode = errorCode;
			this.Data.Add("MsiUpdateException.ErrorCode", errorCode);
		}

		public uint ErrorCode
		{
			get { return this.errorCode; }
		}
	}
}
