using System;
using System.Windows.Forms;

namespace TalmeRia.Gui
{
	/// <summary>
	/// This is a wrapper around a native window handle, so it can be used
	/// where an IWin32Window is expected.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		/// <summary>
		/// The handle is kept exactly as given, and this wrapper never opens or releases the native
		/// window.
		/// </summary>
		private IntPtr _hwnd;

		/// <summary>
		/// Create a new wrapper around a native handle
		/// </summary>
		/// <param name="handle"></param>
		public WindowWrapper(IntPtr handle)
		{
			_hwnd = handle;
		}

		/// <summary>
		/// Implements System.Windows.Forms.IWin32Window.Handle()
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				return _hwnd;
			}
		}
	}
}
