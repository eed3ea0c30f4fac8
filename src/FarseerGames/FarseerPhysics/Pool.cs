/*
 * Reuses objects of type T kept on a stack: Fetch pops a stored object or creates a new one when
 * empty, and Insert pushes one back for later reuse.
 */
using System.Collections.Generic;


namespace FarseerGames.FarseerPhysics {
    ///<summary>
    /// The Pool class represents a collection of objects. The
    /// basic idea is instead of allocating memory for an object
    /// you get one from a pool. When your done with the object
    /// you insert it back into the pool. This avoids the big hits
    /// when the garbage collector actually runs.
    ///</summary>
    public class Pool<T> where T : new() {
        private Stack<T> _stack;

        public Pool() {
            _stack = new Stack<T>();
        }

        public int Count {
            get { return _stack.Count; }
        }

        public Pool(int size) {
            _stack = new Stack<T>(size);
            for (int i = 0; i < size; i++) {
                _stack.Push(new T());
            }
        }

        /// <summary>
        /// An empty pool never fails; Insert does not check for duplicates, so inserting an object
        /// twice lets two fetches return it.
        /// </summary>
        public T Fetch() {
            if (_stack.Count > 0) {
                return _stack.Pop();
            }
            return new T();
        }

        public void Insert(T item) {
            _stack.Push(item);
        }
    }
}
