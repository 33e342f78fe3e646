namespace TalmeRia
{
	/// <summary>
	/// Helpers shared by the whole program.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// Compared with == or != against a string, it matches both null and "".
		/// </summary>
		public static readonly EmptyOrNull StringEmptyOrNull = new EmptyOrNull();

		public sealed class EmptyOrNull
		{
			public static bool operator ==(string value, EmptyOrNull marker)
			{
				return string.IsNullOrEmpty(value);
			}

			public static bool operator !=(string value, EmptyOrNull marker)
			{
				return !string.IsNullOrEmpty(value);
			}

			public override bool Equals(object obj)
			{
				return obj == null || obj is EmptyOrNull || "".Equals(obj);
			}

			public override int GetHashCode()
			{
				return 0;
			}
		}
	}
}
