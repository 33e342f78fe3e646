using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// Means an address list has not been sent to TalmeRia yet, so it has no list there.
	/// </summary>
	[Serializable()]
	public class ListNotInitializedException : System.Exception
	{
	}
}
