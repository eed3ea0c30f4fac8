/*
 * Holds one axis-aligned box as the outer boundary for fluid, and answers both IFluidContainer
 * queries by handing them to that box: a box-overlap test and a point-inside test.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Controllers
{
    /// <summary>
    /// This class defines an outside boundary for fluids to be constrained to
    /// </summary>
    public class AABBFluidContainer : IFluidContainer
    {
        /// <summary>
        /// The boundary box. It can be replaced through the AABB property and is read on every
        /// query, so a new box takes effect at the next check.
        /// </summary>
        private AABB _aabb;

        public AABBFluidContainer()
        {
        }

        public AABBFluidContainer(AABB aabb)
        {
            _aabb = aabb;
        }

        public AABB AABB
        {
            get { return _aabb; }
            set { _aabb = value; }
        }

        #region IFluidContainer Members

        /// <summary>
        /// Check the specified AABB
        /// </summary>
        /// <param name="aabb">The AABB</param>
        public bool Intersect(AABB aabb)
        {
            // The property is named after its type, so AABB.Intersect here resolves to the static
            // overlap test between the given box and the stored boundary.
            return(AABB.Intersect(aabb, _aabb));
        }

        /// <summary>
        /// Check the specified point to check if it's inside the AABB
        /// </summary>
        /// <param name="vector">The position</param>
        public bool Contains(ref Vector2 vector)
        {
            return(_aabb.Contains(vector));
        }
        #endregion
    }
}
