namespace TalmeRia.Logs
{
	/// <summary>
	/// Shows notices to the user as balloons on the tray icon. Safe from any thread; before the
	/// tray icon exists a notice is only logged.
	/// </summary>
	public static class Notifier
	{
		/// <summary>
		/// Set by the tray form once its icon exists.
		/// </summary>
		public static ShowMessage Handler;

		public static void ShowMessage(string title, string message, ToolTipType type)
		{
			Logger.Log(title + ": " + message);
			ShowMessage handler = Handler;
			if (handler != null)
				handler(title, message, type);
		}
	}
}
