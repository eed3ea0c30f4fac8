/*
 * Lists flat, linear and smooth tangent modes for curves.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum CurveTangent
    {
        Flat,
        Linear,
        Smooth
    }
}
