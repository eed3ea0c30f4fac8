/*
 * Describes a fluid region that can be tested against a bounding box or against a point passed by
 * ref.
 */
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace FarseerGames.FarseerPhysics.Interfaces
{
    public interface IFluidContainer
    {
        bool Intersect(AABB aabb);
        bool Contains(ref Vector2 vector);
    }
}
