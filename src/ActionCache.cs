/// <summary>
/// Pairs a cached uint value with the update cycle it belongs to.
/// </summary>
struct ActionCache
{
    public uint cache;

    public int updateCycle;
}
