/*
 * Names two friction modes: Average and Minimum.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum FrictionType
    {
        Average,
        Minimum,
    }
}
