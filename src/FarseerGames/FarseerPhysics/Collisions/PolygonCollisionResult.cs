/*
 * Holds two intersection flags and the minimum translation vector from a polygon collision test.
 */
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    struct PolygonCollisionResult
    {
        public bool WillIntersect;
        public bool Intersect;
        public Vector2 MinimumTranslationVector;
    }
}
