/*
 * Chooses one of the two distance falloff modes for gravity strength described on its members.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum GravityType
    {
        /// <summary>
        /// Stengths falls off with the square of the distance 
        /// </summary>
        DistanceSquared,
        /// <summary>
        /// Strengths falls off linearly with distance.
        /// </summary>
        Linear,
    }
}
