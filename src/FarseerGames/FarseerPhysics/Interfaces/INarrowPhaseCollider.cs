/*
 * Declares a narrow-phase collider that fills a contact list for two geometries and tests whether
 * a point intersects a geometry.
 */
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;

namespace FarseerGames.FarseerPhysics.Interfaces
{
    public interface INarrowPhaseCollider
    {
        void Collide(Geom geomA,Geom geomB, ContactList contactList);
        bool Intersect(Geom geom, ref Vector2 point);
    }
}
