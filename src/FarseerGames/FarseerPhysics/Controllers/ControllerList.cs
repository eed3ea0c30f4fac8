/*
 * Keeps physics controllers in a List that raises Added and Removed callbacks when a controller
 * goes in or out through this class's own Add and Remove. RemoveDisposed first gathers every
 * controller whose IsDisposed is true into a scratch list, then removes them. This way the list is
 * never shrunk while being indexed, and each removal fires Removed. Add and Remove hide List's
 * members rather than override them, so calls made through a List<Controller> reference raise no
 * callback.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
#endregion

namespace FarseerGames.FarseerPhysics.Controllers
{
    /// <summary>
    /// The ControllerList class is similiar to the BodyList except it only holds Controllers.
    /// The ControllerList has two added events the Added and Removed events.
    /// These events will get called when a controller has been added or removed and can be used by the PhysicsSimulator to 
    /// add or remove the associated materials.
    /// </summary>
    public class ControllerList : List<Controller>
    {
        public ContentsChangedEventHandler Added;
        public delegate void ContentsChangedEventHandler(Controller controller);
        public ContentsChangedEventHandler Removed;

        /// <summary>
        /// Removes all disposed controllers from the list.
        /// </summary>
        public void RemoveDisposed()
        {
            for (int i = 0; i < Count; i++)
            {
                if (IsDisposed(this[i]))
                    _markedForRemovalList.Add(this[i]);
            }
            for (int i = 0; i < _markedForRemovalList.Count; i++)
            {
                this.Remove(_markedForRemovalList[i]);
            }
            _markedForRemovalList.Clear();
        }

        /// <summary>
        /// Adds the specified controllers to the list.
        /// the Added event is called.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public new void Add(Controller controller)
        {
            base.Add(controller);
            if (Added != null)
                Added(controller);
        }

        /// <summary>
        /// Removes the specified controllers from the list.
        /// the Removed event is called.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public new void Remove(Controller controller)
        {
            base.Remove(controller);
            if (Removed != null)
                Removed(controller);
        }

        /// <summary>
        /// Reused between calls and cleared at the end of RemoveDisposed, so it is empty each time
        /// it starts.
        /// </summary>
        private List<Controller> _markedForRemovalList = new List<Controller>();

        internal static bool IsDisposed(Controller controller)
        {
            return (controller.IsDisposed);
        }

    }
}
