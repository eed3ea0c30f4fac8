/*
 * Keeps CurveKey objects in a list sorted by ascending Position, so anyone walking the keys by
 * index or by enumeration sees them in order. Add finds the insertion point by a linear scan. The
 * indexer setter re-inserts a key whose position changed, and Clone rebuilds through Add. Lookup
 * and removal pass straight to the inner list, and removing never breaks the order.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion Using Directives

namespace FarseerGames.FarseerPhysics.Dynamics
{
	public class CurveKeyCollection : ICollection<CurveKey>
	{
		private const bool _isReadOnly = false;
		private List<CurveKey> _innerlist;

		public CurveKeyCollection()
		{
			_innerlist = new List<CurveKey>();
		}

		public CurveKey this[int index]
		{
			get
			{
				return _innerlist[index];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				if (index >= _innerlist.Count)
				{
					throw new IndexOutOfRangeException();
				}

				// A new position may belong somewhere else in the order, so the old key is removed
				// and Add places the new one; it can end up at a different index from the one
				// written.
				if (_innerlist[index].Position != value.Position)
				{
					_innerlist.RemoveAt(index);

					Add(value);
				}
				else
				{
					_innerlist[index] = value;
				}
			}
		}

		public int Count
		{
			get { return _innerlist.Count; }
		}

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
		}

		public void Add(CurveKey item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}

			if (_innerlist.Count == 0)
			{
				_innerlist.Add(item);

				return;
			}

			// Inserts before the first key with a strictly greater Position, so equal positions go
			// after the keys already there: with positions 1, 3, adding a 3 gives 1, 3, then the
			// new 3.
			for (int i = 0; i < _innerlist.Count; i++)
			{
				if (item.Position < _innerlist[i].Position)
				{
					_innerlist.Insert(i, item);

					return;
				}
			}

			_innerlist.Add(item);
		}

		public void Clear()
		{
			_innerlist.Clear();
		}

		public bool Contains(CurveKey item)
		{
			return _innerlist.Contains(item);
		}

		public void CopyTo(CurveKey[] array, int arrayIndex)
		{
			_innerlist.CopyTo(array, arrayIndex);
		}

		public IEnumerator<CurveKey> GetEnumerator()
		{
			return _innerlist.GetEnumerator();
		}

		public bool Remove(CurveKey item)
		{
			return _innerlist.Remove(item);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _innerlist.GetEnumerator();
		}

		public CurveKeyCollection Clone()
		{
			CurveKeyCollection collector = new CurveKeyCollection();
			// Each key goes through Add as it is, with no per-key copy made here, and the clone
			// comes out in the same order.
			foreach (CurveKey key in _innerlist)
			{
				collector.Add(key);
			}

			return collector;
		}

		public int IndexOf(CurveKey item)
		{
			return _innerlist.IndexOf(item);
		}

		public void RemoveAt(int index)
		{
			_innerlist.RemoveAt(index);
		}
	}
}
