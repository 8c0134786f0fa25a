/*
 * Append-only singly linked collection. Add and Clear take a lock, while Count, enumeration and
 * Contains take none and read the volatile head, count and each node's next link. An enumerator
 * starts from the head it captured, so items appended while it runs are reached if it has not yet
 * stepped past the old tail. Remove and CopyTo throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELRALIN.Framework.Logging
{
    public sealed class LockedLinkedCollection<T> : ICollection<T>
    {  
        private sealed class LockedLinkedListNode<K>
        {
            private K ob;
            internal LockedLinkedListNode<K> next;

            /// <summary>
            /// Creating a node with a predecessor links it after that node, which is how Add
            /// appends.
            /// </summary>
            public LockedLinkedListNode(K ob, LockedLinkedListNode<K> prev)
            {
                this.ob = ob;
                if (prev != null)
                {
                    prev.next = this;
                }
            }

            public K Value
            {
                get
                {
                    return ob;
                }
            }
        }


        private sealed class LockedListEnumerator<V> : IEnumerator<V>
        {
            private LockedLinkedListNode<V> curr;
            private LockedLinkedListNode<V> start;
            /// <summary>
            /// While true, the next MoveNext lands on start instead of following next. Reset sets
            /// it again, returning to the head captured at creation rather than the current one.
            /// </summary>
            private bool reset = true;

            public LockedListEnumerator(LockedLinkedListNode<V> start)
            {
                this.start = start;
                this.curr = start;
                this.reset = true;
            }

            public V Current
            {
                get
                {
                    return curr.Value;
                }
            }

            #region IDisposable Members

            public void Dispose()
            {
                
            }

            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return curr.Value;
                }
            }

            public bool MoveNext()
            {
                if (reset)
                {
                    reset = false;
                    curr = start;
                }
                else
                {
                    curr = curr.next;
                }
                return (curr != null);
            }

            public void Reset()
            {
                reset = true;
            }

            #endregion
        }

        /// <summary>
        /// Writers change these only under monitor; volatile lets unlocked readers see the latest
        /// head and count.
        /// </summary>
        private volatile LockedLinkedListNode<T> head;
        private volatile LockedLinkedListNode<T> tail;
        private volatile int count;
        private object monitor = new object();

        #region ICollection<T> Members

        public void Add(T item)
        {
            lock (monitor)
            {
                if (head == null)
                {
                    head = new LockedLinkedListNode<T>(item, null);
                    tail = head;
                }
                else
                {
                    // The node constructor links the old tail to the new node before tail moves.
                    tail = new LockedLinkedListNode<T>(item, tail);
                }
                count++;
            }
        }

        public void Clear()
        {
            lock (monitor)
            {
                // Enumerators already created keep the old chain and still walk it.
                head = tail = null;
                count = 0;
            }
        }

        public bool Contains(T item)
        {
            // Linear scan through the unlocked enumerator using each stored item's Equals.
            return this.Any( i => i.Equals(item) );
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false; 
            }
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Captures head now; for an empty collection the first MoveNext returns false.
            return new LockedListEnumerator<T>( head );
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new LockedListEnumerator<T>(head);
        }

        #endregion
    }
}
