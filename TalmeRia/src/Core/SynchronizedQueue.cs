using System.Collections.Generic;

namespace TalmeRia.Core
{
	/// <summary>
	/// A queue any thread may use. Dequeue does not wait: on an empty queue it throws
	/// InvalidOperationException.
	/// </summary>
	public class SynchronizedQueue<T>
	{
		private readonly Queue<T> queue = new Queue<T>();

		public void Enqueue(T item)
		{
			lock (queue)
				queue.Enqueue(item);
		}

		public T Dequeue()
		{
			lock (queue)
				return queue.Dequeue();
		}

		public void Clear()
		{
			lock (queue)
				queue.Clear();
		}

		public int Count
		{
			get
			{
				lock (queue)
					return queue.Count;
			}
		}
	}
}
