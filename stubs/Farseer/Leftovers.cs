/*
 * Replaces the types of the missing Farseer Physics 2.x engine that only its vendored leftovers
 * in src/FarseerGames name (ContactList, DistanceGridData, AABBFluidContainer, CurveKeyCollection,
 * JointList, SpringList, ControllerList, Delegates). The game creates none of them; its simulation
 * is handed to Aether.Physics2D (see PhysicsSimulator), which keeps its own contacts.
 */
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// An axis-aligned box from Min to Max, edges included.
    /// </summary>
    public class AABB
    {
        public Vector2 Min;
        public Vector2 Max;

        public bool Contains(Vector2 point)
        {
            return Contains(ref point);
        }

        public bool Contains(ref Vector2 point)
        {
            return Min.X <= point.X && point.X <= Max.X && Min.Y <= point.Y && point.Y <= Max.Y;
        }

        public static bool Intersect(AABB a, AABB b)
        {
            return a.Min.X <= b.Max.X && b.Min.X <= a.Max.X && a.Min.Y <= b.Max.Y && b.Min.Y <= a.Max.Y;
        }
    }

    public class Contact
    {
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class CurveKey
    {
        public float Position { get; set; }
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public class Joint
    {
        public bool IsDisposed { get; set; }
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
    public class Spring
    {
        public bool IsDisposed { get; set; }
    }
}
