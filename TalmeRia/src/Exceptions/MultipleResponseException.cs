using System;

namespace TalmeRia.Exceptions
{
	/// <summary>
	/// Means a lookup that should find one record found several.
	/// </summary>
	[Serializable()]
	public class MultipleResponseException : System.Exception
	{
	}
}
