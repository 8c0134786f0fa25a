/*
 * Wraps a Dictionary and guards each member except enumeration with a ReaderWriterLock: reads take
 * the reader lock, changes the writer lock, both with a -1 timeout so the caller waits with no
 * limit, and the lock is released in finally even when the inner call throws. Several readers may
 * hold the lock together while a writer has it alone. Enumerating, including foreach or LINQ over
 * the dictionary, throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ELRALIN.Transport.Utility
{
	/// <summary>
	/// A slightly safer dictionary, which acquires interim locks before accessing
	/// any of the internal state. Enumeration is not supported because of the locking
	/// issues you'd run into with a lazy implementation.
	/// </summary>
	public class SaferDictionary<TKey, TValue>
		: IDictionary<TKey, TValue>
	{
		#region IDictionary
		/// <summary>
		/// Add throws on a duplicate key, unlike the indexer setter, which replaces the value.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			rwl.AcquireWriterLock(-1);
			try
			{
				inner.Add(key, value);
			}
			finally
			{
				rwl.ReleaseWriterLock();
			}
		}

		public bool ContainsKey(TKey key)
		{
			rwl.AcquireReaderLock(-1);
			try
			{
				return inner.ContainsKey(key);
			}
			finally
			{
				rwl.ReleaseReaderLock();
			}
		}

		/// <summary>
		/// The reader lock is held only while the inner dictionary's own key collection is fetched;
		/// that collection is what the caller gets.
		/// </summary>
		public ICollection<TKey> Keys
		{
			get
			{
				rwl.AcquireReaderLock(-1);
				try
				{
					return inner.Keys;
				}
				finally
				{
					rwl.ReleaseReaderLock();
				}
			}
		}

		public bool Remove(TKey key)
		{
			rwl.AcquireWriterLock(-1);
			try
			{
				return inner.Remove(key);
			}
			finally
			{
				rwl.ReleaseWriterLock();
			}
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			rwl.AcquireReaderLock(-1);
			try
			{
				return inner.TryGetValue(key, out value);
			}
			finally
			{
				rwl.ReleaseReaderLock();
			}
		}

		public ICollection<TValue> Values
		{
			get
			{
				rwl.AcquireReaderLock(-1);
				try
				{
					return inner.Values;
				}
				finally
				{
					rwl.ReleaseReaderLock();
				}
			}
		}

		/// <summary>
		/// The getter throws KeyNotFoundException for a missing key; TryGetValue is the
		/// non-throwing read.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				rwl.AcquireReaderLock(-1);
				try
				{
					return inner[key];
				}
				finally
				{
					rwl.ReleaseReaderLock();
				}
			}
			set
			{
				rwl.AcquireWriterLock(-1);
				try
				{
					inner[key] = value;
				}
				finally
				{
					rwl.ReleaseWriterLock();
				}
			}
		}
		#endregion
		#region ICollection
		public void Add(KeyValuePair<TKey, TValue> item)
		{
			rwl.AcquireWriterLock(-1);
			try
			{
				(inner as ICollection<KeyValuePair<TKey, TValue>>).Add(item);
			}
			finally
			{
				rwl.ReleaseWriterLock();
			}
		}

		public void Clear()
		{
			rwl.AcquireWriterLock(-1);
			try
			{
				inner.Clear();
			}
			finally
			{
				rwl.ReleaseWriterLock();
			}
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			rwl.AcquireReaderLock(-1);
			try
			{
				return inner.Contains(item);
			}
			finally
			{
				rwl.ReleaseReaderLock();
			}
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			rwl.AcquireReaderLock(-1);
			try
			{
				inner.CopyTo(array, arrayIndex);
			}
			finally
			{
				rwl.ReleaseReaderLock();
			}
		}

		public int Count
		{
			get
			{
				rwl.AcquireReaderLock(-1);
				try
				{
					return inner.Count;
				}
				finally
				{
					rwl.ReleaseReaderLock();
				}
			}
		}

		public bool IsReadOnly
		{
			get
			{
				rwl.AcquireReaderLock(-1);
				try
				{
					return inner.IsReadOnly;
				}
				finally
				{
					rwl.ReleaseReaderLock();
				}
			}
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			rwl.AcquireWriterLock(-1);
			try
			{
				return (inner as ICollection<KeyValuePair<TKey, TValue>>).Remove(item);
			}
			finally
			{
				rwl.ReleaseWriterLock();
			}
		}
		#endregion
		#region IEnumerable		
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			throw new NotSupportedException();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			throw new NotSupportedException();
		}
		#endregion
		/// <summary>
		/// One lock per dictionary, shared by every locked member.
		/// </summary>
		private ReaderWriterLock rwl = new ReaderWriterLock();
		private IDictionary<TKey, TValue> inner = new Dictionary<TKey, TValue>();
	}
}
