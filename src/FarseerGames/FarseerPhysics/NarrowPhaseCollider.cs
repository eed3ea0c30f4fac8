/*
 * Selects between the two narrow-phase collider kinds, DistanceGrid and SAT.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum NarrowPhaseCollider
    {
        DistanceGrid,
        SAT,
    }
}
