/*
 * Sends strings to another process over a named channel and shows unexpected send errors in a
 * message box.
 */
namespace EventMonitor{
    public class EventMonitor {
		private const string channelName	= "LANRIDOR.QB.Desktop";
		/// <summary>
		/// One static channel is shared by every instance.
		/// </summary>
		private static	ThreadMessaging.ProcessChannel	
			channel	= new ThreadMessaging.ProcessChannel(1,channelName,2048);
		public void inform(string str) {
			try {
				// Waits at most 10 milliseconds to send.
				channel.Send(str,new System.TimeSpan(0,0,0,0,10));
			}
			catch (ThreadMessaging.SemaphoreFailedException) {}
			catch (System.Exception ae) {
				System.Windows.Forms.MessageBox.Show(
					ae.Message + ae.StackTrace,
					"LANRIDOR QB Event Listener Error",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error,
					System.Windows.Forms.MessageBoxDefaultButton.Button1,
					System.Windows.Forms.MessageBoxOptions.ServiceNotification);
			}
		}
	}
}
