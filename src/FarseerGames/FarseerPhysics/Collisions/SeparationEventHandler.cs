/*
 * Declares a void callback that receives the two geometries of a separation.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    public delegate void SeparationEventHandler(Geom geometry1, Geom geometry2);
}
