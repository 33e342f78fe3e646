using System;

namespace TalmeRia.Threading
{
	/// <summary>
	/// A lock statement with a time limit: using (TimedLock.Lock(o, timeout)) { ... } enters the
	/// monitor of o, or throws LockTimeoutException when it cannot within the timeout.
	/// </summary>
	public struct TimedLock : IDisposable
	{
		private readonly object target;

		private TimedLock(object target)
		{
			this.target = target;
		}

		public static TimedLock Lock(object o, TimeSpan timeout)
		{
			if (!System.Threading.Monitor.TryEnter(o, timeout))
				throw new LockTimeoutException();
			return new TimedLock(o);
		}

		public void Dispose()
		{
			System.Threading.Monitor.Exit(target);
		}
	}
}
