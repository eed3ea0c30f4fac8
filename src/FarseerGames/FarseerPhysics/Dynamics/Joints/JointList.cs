/*
 * Keeps a list of joints that raises Added and Removed callbacks through its own Add and Remove,
 * which hide rather than override the List methods. RemoveDisposed purges disposed joints.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics.Joints;

namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public class JointList : List<Joint>
    {
        private List<Joint> _markedForRemovalList = new List<Joint>();
        public delegate void ContentsChangedEventHandler(Joint joint);
        public ContentsChangedEventHandler Added;
        public ContentsChangedEventHandler Removed;

        /// <summary>
        /// Only calls made through a JointList reference raise Added; a List&lt;Joint&gt; reference
        /// reaches the base method directly.
        /// </summary>
        public void Add(Joint joint)
        {
            base.Add(joint);
            if (Added != null)
            {
                Added(joint);
            }
        }

        public void Remove(Joint joint)
        {
            base.Remove(joint);
            if (Removed != null)
            {
                Removed(joint);
            }
        }

        /// <summary>
        /// Disposed joints are collected first and removed afterwards, so the scanning loop never
        /// sees indices shift; each removal raises Removed.
        /// </summary>
        public void RemoveDisposed()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].IsDisposed)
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
    }
}
