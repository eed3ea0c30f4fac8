/*
 * Lists the five loop types a curve can use.
 */
namespace FarseerGames.FarseerPhysics
{
    public enum CurveLoopType
    {
        Constant,
        Cycle,
        CycleOffset,
        Oscillate,
        Linear,
    }
}
