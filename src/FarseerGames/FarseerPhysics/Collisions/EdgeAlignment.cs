/*
 * Distinguishes vertical edges from horizontal ones.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    public enum EdgeAlignment
    {
        Vertical,
        Horizontal
    }
}
