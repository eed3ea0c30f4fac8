/*
 * Lists the outcomes of a polygon union attempt, from None to InfiniteLoop.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    public enum PolyUnionError
    {
        None,
        NoIntersections,
        Poly1InsidePoly2,
        /// <summary>
        /// Dang it. It couldn't figure it out. Sorry about that.
        /// </summary>
        InfiniteLoop,
    }
}
