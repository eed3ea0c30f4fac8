/*
 * Defines a broad-phase collider that takes added geometries, processes removed and disposed ones,
 * and runs in Update. It reports geometry pairs through an event whose handler returns bool.
 */
using FarseerGames.FarseerPhysics.Collisions;

namespace FarseerGames.FarseerPhysics.Interfaces
{
    public delegate bool BroadPhaseCollisionHandler(Geom geometry1, Geom geometry2);

    public interface IBroadPhaseCollider
    {
        void ProcessRemovedGeoms();
        void ProcessDisposedGeoms();
        void Add(Geom geom);
        void Update();
        event BroadPhaseCollisionHandler OnBroadPhaseCollision;
    }
}
