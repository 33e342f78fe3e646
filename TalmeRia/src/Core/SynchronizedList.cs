/*
 * Wraps a private List<T> behind IList<T>, and each member takes the inner list's lock for that
 * one call before passing it straight through. Each call is atomic on its own, but a sequence such
 * as Count then this[index] is not, since another thread may change the list in between.
 */
using System.Collections;
using System.Collections.Generic;

namespace TalmeRia.Core
{
	/// <summary>
	/// A list any thread may use; every call holds the list's lock. Enumeration walks a copy, so
	/// the list may change meanwhile.
	/// </summary>
	public class SynchronizedList<T> : IList<T>
	{
		/// <summary>
		/// Also serves as the lock object; being private, it is locked only by these members.
		/// </summary>
		private readonly List<T> list = new List<T>();

		public T this[int index]
		{
			get { lock (list) return list[index]; }
			set { lock (list) list[index] = value; }
		}

		public int Count
		{
			get { lock (list) return list.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Add(T item)
		{
			lock (list)
				list.Add(item);
		}

		public void Insert(int index, T item)
		{
			lock (list)
				list.Insert(index, item);
		}

		public bool Remove(T item)
		{
			lock (list)
				return list.Remove(item);
		}

		public void RemoveAt(int index)
		{
			lock (list)
				list.RemoveAt(index);
		}

		public void Clear()
		{
			lock (list)
				list.Clear();
		}

		public bool Contains(T item)
		{
			lock (list)
				return list.Contains(item);
		}

		public int IndexOf(T item)
		{
			lock (list)
				return list.IndexOf(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			lock (list)
				list.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			// ToArray copies under the lock, so a walk never throws for a changed list, but each
			// enumeration costs a copy of every item.
			lock (list)
				return ((IEnumerable<T>)list.ToArray()).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
