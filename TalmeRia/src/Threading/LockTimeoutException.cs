/*
 * Exception with a fixed message and only a parameterless constructor.
 */
using System;

namespace TalmeRia.Threading
{
	public class LockTimeoutException : Exception
	{
		public LockTimeoutException():base("Timeout waiting for lock")
		{
		}
	}
}
