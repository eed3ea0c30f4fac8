/*
 * Chooses smooth or step continuity for a curve.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum CurveContinuity
    {
        Smooth,
        Step,
    }
}
