/*
 * Declares a callback that takes two geometries and their contact list and returns a bool.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2,
        ContactList contactList);
}
