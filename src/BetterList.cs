using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

	/// <summary>
	/// Array-backed list. Only buffer[0..size) holds items; slots past size are spare capacity.
	/// buffer stays null until the first growth, unless the list is built from a collection.
	/// </summary>
	public class BetterList<T>
	{
		/// <summary>
		/// Direct access to the buffer. Note that you should not use its '.Length' parameter, but instead use BetterList.size.
		/// </summary>

		public T[] buffer;

		public int size = 0;

		/// <summary>
		/// For 'foreach' functionality.
		/// </summary>

		[DebuggerHidden]
		[DebuggerStepThrough]
		public IEnumerator<T> GetEnumerator()
		{
			if (buffer != null)
			{
				for (int i = 0; i < size; ++i) yield return buffer[i];
			}
		}

		public BetterList() { }
        
        public BetterList(IEnumerable<T> collection)
        {
            // An ICollection is copied in one CopyTo, with capacity exactly Count, so the next Add
            // reallocates. An empty collection gives a zero-length buffer.
            ICollection<T> c = collection as ICollection<T>;
            if (c != null)
            {
                int count = c.Count;

                this.buffer = new T[count];
                c.CopyTo(this.buffer, 0);
                this.size = count;
            }
            else
            {
                this.size = 0;
                this.buffer = new T[4];

                using (IEnumerator<T> enumerator = collection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                        this.Add(enumerator.Current);
                }
            }
        }

		/// <summary>
		/// Direct array access.
		/// </summary>
		[DebuggerHidden]
		public T this[int i]
		{
			get { return buffer[i]; }
			set { buffer[i] = value; }
		}

		/// <summary>
		/// Helper function that expands the size of the array, maintaining the content.
		/// </summary>

		void AllocateMore()
		{
			// Capacity doubles, never below 32. For example, 4 becomes 32 and 32 becomes 64.
			T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
			if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
			buffer = newList;
		}

		/// <summary>
		/// Trim the unnecessary memory, resizing the buffer to be of 'Length' size.
		/// Call this function only if you are sure that the buffer won't need to resize anytime soon.
		/// </summary>

		void Trim()
		{
			// An empty list drops its buffer, so ToArray returns null when size is 0.
			if (size > 0)
			{
				if (size < buffer.Length)
				{
					T[] newList = new T[size];
                    for (int i = 0; i < size; i++)
                        newList[i] = buffer[i];
					buffer = newList;
				}
			}
			else buffer = null;
		}

		/// <summary>
		/// Clear the array by resetting its size to zero. Note that the memory is not actually released.
		/// </summary>

		public void Clear() { size = 0; }

		/// <summary>
		/// Clear the array and release the used memory.
		/// </summary>

		public void Release() { size = 0; buffer = null; }

		/// <summary>
		/// Add the specified item to the end of the list.
		/// </summary>

		public void Add(T item)
		{
			if (buffer == null || size == buffer.Length) AllocateMore();
			buffer[size++] = item;
		}
		
		public void Insert (int index, T item) {
			// Growing first guarantees buffer[size] exists for the shift below.
			if (buffer == null || size == buffer.Length) AllocateMore();

			// Any index outside 0..size-1, including size itself and negatives, appends instead.
			if (index > -1 && index < size) {
				for (int i = size; i > index; --i)
					buffer[i] = buffer[i-1];

				buffer[index] = item;
				++size;
			} else {
				Add (item);
			}
		}

		/// <summary>
		/// Returns 'true' if the specified item is within the list.
		/// </summary>

		public bool Contains(T item)
		{
			if (buffer == null) return false;
			for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return true;
			return false;
		}

		/// <summary>
		/// Return the index of the specified item.
		/// </summary>

		public int IndexOf(T item)
		{
			if (buffer == null) return -1;
			for (int i = 0; i < size; ++i) if (buffer[i].Equals(item)) return i;
			return -1;
		}

		/// <summary>
		/// Remove the specified item from the list. Note that RemoveAt() is faster and is advisable if you already know the index.
		/// </summary>

        public bool Remove(T item)
		{
			if (buffer != null)
			{
                var comparer = EqualityComparer<T>.Default;

				for (int i = 0; i < size; ++i)
				{
					if (comparer.Equals(buffer[i], item))
					{
						--size;
						// Vacated slots are reset to default so the buffer holds no stale
						// references.
						buffer[i]          = default(T);
						for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
						buffer[size] = default(T);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Remove an item at the specified index.
		/// </summary>

		public void RemoveAt(int index)
		{
			// An out-of-range index is ignored without error.
			if (buffer != null && index > -1 && index < size)
			{
				--size;
				buffer[index] = default(T);
				for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
				buffer[size] = default(T);
			}
		}

		/// <summary>
		/// Remove an item from the end.
		/// </summary>

		public T Pop()
		{
			if (buffer != null && size != 0)
			{
				var val            = buffer[--size];
				buffer[size] = default(T);
				return val;
			}
			// An empty list returns default(T), the same value a stored default would give.
			return default(T);
		}

		/// <summary>
		/// Mimic List's ToArray() functionality, except that in this case the list is resized to match the current size.
		/// </summary>

		public T[] ToArray() { Trim(); return buffer; }

		/// <summary>
		/// List.Sort equivalent.
		/// </summary>
        [DebuggerHidden]
        [DebuggerStepThrough]
		public void Sort(CompareFunc comparer)
		{
			// Bubble sort, O(n²). It swaps only when comparer returns > 0, so equal items keep
			// their order.
			int start = 0;
			int max = size - 1;
			bool changed = true;

			while (changed)
			{
				changed = false;

				for (int i = start; i < max; ++i)
				{
					// Compare the two values
					if (comparer(buffer[i], buffer[i + 1]) > 0)
					{
						// Swap the values
						T temp = buffer[i];
						buffer[i] = buffer[i + 1];
						buffer[i + 1] = temp;
						changed = true;
					}
					else if (!changed)
					{
						// Nothing has changed -- we can start here next time
						start = (i == 0) ? 0 : i - 1;
					}
				}
			}
		}
        
        public delegate int CompareFunc(T left, T right);
	}
