/// <summary>
/// Indexes Audio's _sounds list; member order must match the order in which the constructor adds
/// sounds.
/// </summary>
public enum SoundType
{
    MenuEnter,
    MenuExit,
    MenuNavigate,
    MenuSelect,
    TileCapture,
    TileLock,
    CountDownTick,
    CountDownTickLast,
    Ball,
    Elimination,
    Spawn,
}
