/*
 * Keeps a list of springs that raises Added and Removed callbacks when its own Add and Remove are
 * used, and purges disposed springs in RemoveDisposed.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics.Springs;

namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
    public class SpringList : List<Spring>
    {
        private List<Spring> _markedForRemovalList = new List<Spring>();

        public delegate void ContentsChangedEventHandler(Spring spring);
        public ContentsChangedEventHandler Added;
        public ContentsChangedEventHandler Removed;

        /// <summary>
        /// These methods hide the List methods without overriding them, so adding or removing
        /// through a List&lt;Spring&gt; reference skips the callbacks.
        /// </summary>
        public void Add(Spring spring)
        {
            base.Add(spring);
            if (Added != null)
            {
                Added(spring);
            }
        }

        public void Remove(Spring spring)
        {
            base.Remove(spring);
            if (Removed != null)
            {
                Removed(spring);
            }
        }

        /// <summary>
        /// Disposed springs are first collected and then removed in a second pass, so removing does
        /// not shift the indices of the scan still under way; each removal raises Removed.
        /// </summary>
        public void RemoveDisposed()
        {
            for (int i = 0; i < Count; i++)
            {
                if (IsDisposed(this[i]))
                {
                    _markedForRemovalList.Add(this[i]);
                }
            }

            for (int i = 0; i < _markedForRemovalList.Count; i++)
            {
                Remove(_markedForRemovalList[i]);
            }
            _markedForRemovalList.Clear();
        }

        internal static bool IsDisposed(Spring controller)
        {
            return controller.IsDisposed;
        }
    }
}
