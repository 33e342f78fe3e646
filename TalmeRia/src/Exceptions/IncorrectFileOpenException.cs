using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// Means QuickBooks has another company file open than the one a job needs.
	/// </summary>
	[Serializable()]
	public class IncorrectFileOpenException : System.Exception
	{
	}
}
