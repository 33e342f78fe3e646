using System;

namespace TalmeRia.Util
{
	/// <summary>
	/// Helpers for sorted string arrays.
	/// </summary>
	public static class DsArray
	{
		/// <summary>
		/// True when every needle is in the haystack; both are sorted with Array.Sort's default
		/// order. A needle may appear more than once.
		/// </summary>
		public static bool Contains(string[] sortedHaystack, string[] sortedNeedles)
		{
			foreach (string needle in sortedNeedles)
			{
				if (Array.BinarySearch(sortedHaystack, needle) < 0)
					return false;
			}
			return true;
		}
	}
}
